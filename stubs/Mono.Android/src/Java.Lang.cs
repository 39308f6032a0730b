// Stand-in for the Android runtime (Mono.Android): the Java object peer, with its handle, and the Java and Android
// types the analytics binding in ComUmeng names, written from its callers. No Java runs here.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle { get; private set; }

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// The ownership argument is ignored: the handle is only stored, and no JNI reference is
        /// taken or released as in Mono.Android.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
        }

        /// <summary>
        /// This is always null in this stub, while Mono.Android returns the managed peer that wraps
        /// a non-zero handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);
    }

    public sealed class Integer : Object
    {
        Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        protected File(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        protected JSONObject(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class JSONArray : Java.Lang.Object
    {
        protected JSONArray(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
