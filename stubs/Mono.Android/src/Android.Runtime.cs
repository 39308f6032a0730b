// Stand-in for the Android runtime (Mono.Android): the Android.Runtime members the analytics binding in ComUmeng
// uses, written from its callers. No Java runs here: calls reach these members and return plain default results.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }

        public RegisterAttribute(string name, string signature, string connector) { }

        public bool DoNotGenerateAcw { get; set; }
    }

    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
    }

    /// <summary>
    /// Every member returns zero or null or does nothing, where Mono.Android creates, converts and
    /// deletes Java references through JNI.
    /// </summary>
    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => IntPtr.Zero;

        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => null;

        public static void DeleteLocalRef(IntPtr handle) { }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => IntPtr.Zero;
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JavaList<T>
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;

        public static IntPtr ToLocalJniHandle(IList<T> items) => IntPtr.Zero;
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }
}
