/*
 * Exposes Java classes and interfaces of an Android analytics library's process package to C#,
 * forwarding every call through JNI. Each class keeps a static JniPeerMembers table tied to a JNI
 * class name. Each public method packs its arguments into a stackalloc'd JniArgumentValue array,
 * invokes the Java method by a "name.signature" id, and wraps any returned reference as a managed
 * object. For each virtual method, a static n_ callback and a lazily cached delegate let Java
 * calls reach overrides in managed subclasses. Strings and lists become fresh local JNI references
 * that a finally block deletes, while Java objects pass their existing Handle.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Umeng.Analytics.Process {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='DBFileTraversalUtil']"
	[global::Android.Runtime.Register ("com/umeng/analytics/process/DBFileTraversalUtil", DoNotGenerateAcw=true)]
	public class DBFileTraversalUtil : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle for this type, resolved through _members from the class name given when
		/// _members is built. ThresholdClass returns it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				// JniPeerType is looked up by the JNI name
				// "com/umeng/analytics/process/DBFileTraversalUtil", so that Java class must be
				// loadable at runtime or this getter cannot produce a handle.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared per-type table so that the inherited invocation helpers look up
		/// members on this Java class instead of on java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base type which Java class and managed type
		/// this wrapper stands for, so it can tell an instance of exactly this type from one of a
		/// managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer argument says whether this wrapper
		/// takes over the given reference or leaves it with the caller.
		/// </summary>
		protected DBFileTraversalUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once per type and shared by all instances. Every method id in this class is
		/// resolved and cached through this table, keyed by the "name.signature" strings below.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/analytics/process/DBFileTraversalUtil", typeof (DBFileTraversalUtil));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='DBFileTraversalUtil']/constructor[@name='DBFileTraversalUtil' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DBFileTraversalUtil () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle here means a Java object is already bound to this wrapper.
			// Creating another one would give one managed wrapper two Java objects, so
			// construction stops.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature of a constructor with no parameters; "V" is the void return that JNI
			// uses for constructors.
			const string __id = "()V";
			// GetType() is passed instead of this class, so a managed subclass gets its own Java
			// class created rather than the base DBFileTraversalUtil.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The handle must be set before FinishCreateInstance, because that call works on this
			// object's peer reference. TransferLocalRef lets the wrapper take over the local
			// reference that StartCreateInstance returned.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes creation of the Java object for the same "()V" id. The null argument
			// matches the empty parameter list.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

	}
}

namespace Com.Umeng.Analytics.Process {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']"
	[global::Android.Runtime.Register ("com/umeng/analytics/process/UMProcessDBDatasSender", DoNotGenerateAcw=true)]
	public class UMProcessDBDatasSender : global::Java.Lang.Object, global::Com.Umeng.Commonsdk.Framework.IUMLogDataProtocol {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']/field[@name='UM_PROCESS_CONSTRUCTMESSAGE']"
		[Register ("UM_PROCESS_CONSTRUCTMESSAGE")]
		public const int UmProcessConstructmessage = (int) 36946;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']/field[@name='UM_PROCESS_EVENT_KEY']"
		[Register ("UM_PROCESS_EVENT_KEY")]
		public const int UmProcessEventKey = (int) 36945;
		/// <summary>
		/// Same handle lookup as in DBFileTraversalUtil, but keyed to
		/// "com/umeng/analytics/process/UMProcessDBDatasSender". Interface method calls on this
		/// type go through this class's members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the inherited helpers this class's member table, so the three protocol methods
		/// resolve on UMProcessDBDatasSender.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Used with ThresholdType to decide whether a call on this object targets exactly this
		/// Java class or a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type recorded in _members, compared against the instance's runtime type when
		/// dispatching virtual calls.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when Java hands back an existing instance, for example through GetInstance, so no
		/// new Java object is created.
		/// </summary>
		protected UMProcessDBDatasSender (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared member table that resolves and caches the ids for getInstance, removeCacheData,
		/// setupReportData and workEvent.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/analytics/process/UMProcessDBDatasSender", typeof (UMProcessDBDatasSender));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getInstance", "(Landroid/content/Context;)Lcom/umeng/analytics/process/UMProcessDBDatasSender;", "")]
		public static unsafe global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender GetInstance (global::Android.Content.Context p0)
		{
			// The id joins the Java method name with its JNI signature, Context in and
			// UMProcessDBDatasSender out. The lookup matches this exact string, so a Java-side
			// rename or type change makes it fail.
			const string __id = "getInstance.(Landroid/content/Context;)Lcom/umeng/analytics/process/UMProcessDBDatasSender;";
			// Nothing is created for the argument here, so the finally block has nothing to
			// release.
			try {
				// One slot per Java parameter. The count must match the signature in the id.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent to Java as a null reference (IntPtr.Zero) rather than
				// being rejected on the C# side.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Called as a static method, so no instance is passed; the returned value is a
				// local reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef hands the returned local reference to the wrapper. A zero
				// handle yields null, and an object that already has a managed peer yields that
				// existing peer.
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cache for the delegate that Java calls when a managed subclass overrides
		/// RemoveCacheData. It stays null until the runtime first asks for it.
		/// </summary>
		static Delegate cb_removeCacheData_Ljava_lang_Object_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on RemoveCacheData names this getter. The runtime calls it to
		/// obtain the native entry point when it registers a subclass's override.
		/// </summary>
		static Delegate GetRemoveCacheData_Ljava_lang_Object_Handler ()
		{
			// Created once and reused. JNINativeWrapper.CreateDelegate wraps the callback so that
			// a managed exception is passed on to Java instead of crossing the JNI boundary
			// unhandled.
			if (cb_removeCacheData_Ljava_lang_Object_ == null)
				cb_removeCacheData_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveCacheData_Ljava_lang_Object_);
			return cb_removeCacheData_Ljava_lang_Object_;
		}

		/// <summary>
		/// Entry point from Java. Both references are borrowed from the JNI call, so DoNotTransfer
		/// leaves them with Java, and the virtual call below reaches any managed override.
		/// </summary>
		static void n_RemoveCacheData_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Because RemoveCacheData is virtual, an override runs here. If that override calls
			// base, the base goes back into Java.
			__this.RemoveCacheData (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']/method[@name='removeCacheData' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("removeCacheData", "(Ljava/lang/Object;)V", "GetRemoveCacheData_Ljava_lang_Object_Handler")]
		public virtual unsafe void RemoveCacheData (global::Java.Lang.Object p0)
		{
			// Must match the signature registered in the Register attribute,
			// (Ljava/lang/Object;)V.
			const string __id = "removeCacheData.(Ljava/lang/Object;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The argument passes its existing handle, so no new reference is made and nothing
				// is freed afterwards; null becomes IntPtr.Zero.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// When this is exactly UMProcessDBDatasSender the call dispatches virtually in
				// Java. For a managed subclass the Java.Interop helpers call this class's Java
				// method directly, so an override that calls base does not loop back into itself.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback delegate for SetupReportData, filled on first request.
		/// </summary>
		static Delegate cb_setupReportData_J;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on SetupReportData and used only when a managed subclass
		/// overrides it.
		/// </summary>
		static Delegate GetSetupReportData_JHandler ()
		{
			// Func<IntPtr, IntPtr, long, IntPtr> mirrors the JNI shape: environment, receiver and
			// a jlong in, an object reference out.
			if (cb_setupReportData_J == null)
				cb_setupReportData_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetupReportData_J);
			return cb_setupReportData_J;
		}

		/// <summary>
		/// Returns a JNI reference to Java. The JSONObject produced by the managed method goes back
		/// through JNIEnv.ToLocalJniHandle, and a null result comes back as IntPtr.Zero.
		/// </summary>
		static IntPtr n_SetupReportData_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle creates a new local reference for Java, which leaves the managed
			// wrapper's own reference intact.
			return JNIEnv.ToLocalJniHandle (__this.SetupReportData (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']/method[@name='setupReportData' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setupReportData", "(J)Lorg/json/JSONObject;", "GetSetupReportData_JHandler")]
		public virtual unsafe global::Org.Json.JSONObject SetupReportData (long p0)
		{
			// The "J" in the signature is a Java long, so the 64-bit C# long passes unchanged.
			const string __id = "setupReportData.(J)Lorg/json/JSONObject;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A primitive goes by value, so no reference is made and the finally block has
				// nothing to release.
				__args [0] = new JniArgumentValue (p0);
				// Returns a local reference to the JSONObject built on the Java side, or a zero
				// handle if Java returned null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The wrapper takes over the returned local reference. A zero handle gives a null
				// JSONObject to the caller.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the two-argument workEvent callback.
		/// </summary>
		static Delegate cb_workEvent_Ljava_lang_Object_I;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on WorkEvent and looked up when a managed override must
		/// be bound to Java.
		/// </summary>
		static Delegate GetWorkEvent_Ljava_lang_Object_IHandler ()
		{
			// Action<IntPtr, IntPtr, IntPtr, int>: environment, receiver, the object argument and
			// the int argument. The order must follow the Java parameters.
			if (cb_workEvent_Ljava_lang_Object_I == null)
				cb_workEvent_Ljava_lang_Object_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WorkEvent_Ljava_lang_Object_I);
			return cb_workEvent_Ljava_lang_Object_I;
		}

		/// <summary>
		/// The int arrives as a plain value, and the object arrives as a borrowed reference that is
		/// wrapped without taking ownership.
		/// </summary>
		static void n_WorkEvent_Ljava_lang_Object_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBDatasSender> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Arguments are passed in the same order Java supplied them, object first and int
			// second.
			__this.WorkEvent (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBDatasSender']/method[@name='workEvent' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='int']]"
		[Register ("workEvent", "(Ljava/lang/Object;I)V", "GetWorkEvent_Ljava_lang_Object_IHandler")]
		public virtual unsafe void WorkEvent (global::Java.Lang.Object p0, int p1)
		{
			// The signature "(Ljava/lang/Object;I)V" fixes the order: object first, then int.
			const string __id = "workEvent.(Ljava/lang/Object;I)V";
			try {
				// Two slots, matching the two parameters. Indexing past them would write outside
				// the stack buffer.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The int is copied by value into the second slot.
				__args [1] = new JniArgumentValue (p1);
				// Uses the same virtual versus direct dispatch choice as RemoveCacheData.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

	}
}

namespace Com.Umeng.Analytics.Process {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']"
	[global::Android.Runtime.Register ("com/umeng/analytics/process/UMProcessDBHelper", DoNotGenerateAcw=true)]
	public class UMProcessDBHelper : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle for UMProcessDBHelper, resolved by name through _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the inherited helpers at this class's member table, so every method below
		/// resolves on UMProcessDBHelper.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Used with ThresholdType to tell a plain UMProcessDBHelper from a managed subclass when
		/// calls are dispatched.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Managed type recorded in _members, checked against the runtime type of the instance.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance, as returned by GetInstance below.
		/// </summary>
		protected UMProcessDBHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared per-type table that caches the ids of the database methods and of getInstance.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/analytics/process/UMProcessDBHelper", typeof (UMProcessDBHelper));

		/// <summary>
		/// Cached delegate for the string-taking createDBByProcess callback.
		/// </summary>
		static Delegate cb_createDBByProcess_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on CreateDBByProcess and used only to bind a managed
		/// override.
		/// </summary>
		static Delegate GetCreateDBByProcess_Ljava_lang_String_Handler ()
		{
			// Built on first request; later requests reuse the same delegate.
			if (cb_createDBByProcess_Ljava_lang_String_ == null)
				cb_createDBByProcess_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_CreateDBByProcess_Ljava_lang_String_);
			return cb_createDBByProcess_Ljava_lang_String_;
		}

		/// <summary>
		/// The Java string arrives as a borrowed reference and is copied into a .NET string before
		/// the virtual call.
		/// </summary>
		static void n_CreateDBByProcess_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves the Java string reference with the JNI caller. A null reference
			// gives a null string.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CreateDBByProcess (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='createDBByProcess' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("createDBByProcess", "(Ljava/lang/String;)V", "GetCreateDBByProcess_Ljava_lang_String_Handler")]
		public virtual unsafe void CreateDBByProcess (string p0)
		{
			// The id must match the "(Ljava/lang/String;)V" shape in the Register attribute.
			const string __id = "createDBByProcess.(Ljava/lang/String;)V";
			// Creates a new Java string as a local reference, owned by this method; a null string
			// gives IntPtr.Zero.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The local string reference goes directly into the argument slot.
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs even if the Java call throws. Each call makes a new local reference, and
				// the JNI local reference table is limited, so skipping this in a loop could
				// overflow it.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for deleteMainProcessEventDatasByIds, which takes a java.util.List of
		/// Integer.
		/// </summary>
		static Delegate cb_deleteMainProcessEventDatasByIds_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Looked up through the Register attribute when a managed subclass overrides the delete
		/// method.
		/// </summary>
		static Delegate GetDeleteMainProcessEventDatasByIds_Ljava_util_List_Handler ()
		{
			// Action<IntPtr, IntPtr, IntPtr>: environment, receiver and the list reference.
			if (cb_deleteMainProcessEventDatasByIds_Ljava_util_List_ == null)
				cb_deleteMainProcessEventDatasByIds_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DeleteMainProcessEventDatasByIds_Ljava_util_List_);
			return cb_deleteMainProcessEventDatasByIds_Ljava_util_List_;
		}

		/// <summary>
		/// Java's List&lt;Integer&gt; reaches the managed override as
		/// IList&lt;Java.Lang.Integer&gt;, borrowed from the JNI call.
		/// </summary>
		static void n_DeleteMainProcessEventDatasByIds_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// FromJniHandle with DoNotTransfer gives an IList view of the Java list without taking
			// over the reference.
			global::System.Collections.Generic.IList<global::Java.Lang.Integer> p0 = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DeleteMainProcessEventDatasByIds (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='deleteMainProcessEventDatasByIds' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.Integer&gt;']]"
		[Register ("deleteMainProcessEventDatasByIds", "(Ljava/util/List;)V", "GetDeleteMainProcessEventDatasByIds_Ljava_util_List_Handler")]
		public virtual unsafe void DeleteMainProcessEventDatasByIds (global::System.Collections.Generic.IList<global::Java.Lang.Integer> p0)
		{
			// Only "Ljava/util/List;" appears in the signature, since Java generics are erased;
			// the element type exists only on the C# side.
			const string __id = "deleteMainProcessEventDatasByIds.(Ljava/util/List;)V";
			// Produces a local JNI reference for the managed list, which this method owns and must
			// free.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the list reference created above, whether or not the Java call succeeded.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getInstance", "(Landroid/content/Context;)Lcom/umeng/analytics/process/UMProcessDBHelper;", "")]
		public static unsafe global::Com.Umeng.Analytics.Process.UMProcessDBHelper GetInstance (global::Android.Content.Context p0)
		{
			// Static factory id, Context in and UMProcessDBHelper out; same pattern as the
			// sender's GetInstance.
			const string __id = "getInstance.(Landroid/content/Context;)Lcom/umeng/analytics/process/UMProcessDBHelper;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Context becomes a null JNI reference and is passed on to Java unchanged.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Takes over the returned local reference. A zero handle gives null, and an object
				// that already has a wrapper gives that wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for insertEvents, which takes a String and a JSONArray.
		/// </summary>
		static Delegate cb_insertEvents_Ljava_lang_String_Lorg_json_JSONArray_;
#pragma warning disable 0169
		static Delegate GetInsertEvents_Ljava_lang_String_Lorg_json_JSONArray_Handler ()
		{
			// Created once on first request and reused for every later binding.
			if (cb_insertEvents_Ljava_lang_String_Lorg_json_JSONArray_ == null)
				cb_insertEvents_Ljava_lang_String_Lorg_json_JSONArray_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_InsertEvents_Ljava_lang_String_Lorg_json_JSONArray_);
			return cb_insertEvents_Ljava_lang_String_Lorg_json_JSONArray_;
		}

		/// <summary>
		/// Two borrowed references arrive. The string is copied and the JSONArray is wrapped, both
		/// without taking ownership.
		/// </summary>
		static void n_InsertEvents_Ljava_lang_String_Lorg_json_JSONArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// A null reference gives a null JSONArray, which reaches the override unchanged.
			global::Org.Json.JSONArray p1 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONArray> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.InsertEvents (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='insertEvents' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONArray']]"
		[Register ("insertEvents", "(Ljava/lang/String;Lorg/json/JSONArray;)V", "GetInsertEvents_Ljava_lang_String_Lorg_json_JSONArray_Handler")]
		public virtual unsafe void InsertEvents (string p0, global::Org.Json.JSONArray p1)
		{
			// Signature order is String then JSONArray; the argument slots below follow it.
			const string __id = "insertEvents.(Ljava/lang/String;Lorg/json/JSONArray;)V";
			// Only the string needs a new reference here; the JSONArray already has a handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// The JSONArray passes its existing handle, or IntPtr.Zero for null.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes only the string reference, because it alone was created by this method;
				// the array's handle belongs to its wrapper.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for insertEventsInSubProcess, which has the same parameter shape as
		/// insertEvents.
		/// </summary>
		static Delegate cb_insertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on InsertEventsInSubProcess, so it must keep this exact
		/// name.
		/// </summary>
		static Delegate GetInsertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_Handler ()
		{
			if (cb_insertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_ == null)
				cb_insertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_InsertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_);
			return cb_insertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_;
		}

		/// <summary>
		/// Same marshalling as the insertEvents callback, but it calls InsertEventsInSubProcess.
		/// The two must not be swapped, since they map to different Java methods.
		/// </summary>
		static void n_InsertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONArray p1 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONArray> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.InsertEventsInSubProcess (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='insertEventsInSubProcess' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONArray']]"
		[Register ("insertEventsInSubProcess", "(Ljava/lang/String;Lorg/json/JSONArray;)V", "GetInsertEventsInSubProcess_Ljava_lang_String_Lorg_json_JSONArray_Handler")]
		public virtual unsafe void InsertEventsInSubProcess (string p0, global::Org.Json.JSONArray p1)
		{
			// Differs from InsertEvents only in the Java method name. A wrong name here would send
			// calls to the other insert method.
			const string __id = "insertEventsInSubProcess.(Ljava/lang/String;Lorg/json/JSONArray;)V";
			// New local string reference, released in the finally block below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// An existing JSONArray handle is passed through, and null becomes IntPtr.Zero.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the string reference made for this call.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for the no-argument processDBToMain callback.
		/// </summary>
		static Delegate cb_processDBToMain;
#pragma warning disable 0169
		/// <summary>
		/// Looked up through the Register attribute on ProcessDBToMain when a subclass overrides
		/// it.
		/// </summary>
		static Delegate GetProcessDBToMainHandler ()
		{
			// Action<IntPtr, IntPtr> takes only the environment and the receiver, since the Java
			// method has no parameters.
			if (cb_processDBToMain == null)
				cb_processDBToMain = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ProcessDBToMain);
			return cb_processDBToMain;
		}

		/// <summary>
		/// Only the receiver is turned into a managed object, because there is nothing else to
		/// convert.
		/// </summary>
		static void n_ProcessDBToMain (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ProcessDBToMain ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='processDBToMain' and count(parameter)=0]"
		[Register ("processDBToMain", "()V", "GetProcessDBToMainHandler")]
		public virtual unsafe void ProcessDBToMain ()
		{
			// "()V": no parameters and a void result.
			const string __id = "processDBToMain.()V";
			try {
				// With no parameters, null is passed in place of an argument array.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for readMainEvents, which takes a long and a List and returns a
		/// JSONObject.
		/// </summary>
		static Delegate cb_readMainEvents_JLjava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on ReadMainEvents.
		/// </summary>
		static Delegate GetReadMainEvents_JLjava_util_List_Handler ()
		{
			// Func<IntPtr, IntPtr, long, IntPtr, IntPtr>: environment, receiver, jlong, list
			// reference in, object reference out.
			if (cb_readMainEvents_JLjava_util_List_ == null)
				cb_readMainEvents_JLjava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, IntPtr>) n_ReadMainEvents_JLjava_util_List_);
			return cb_readMainEvents_JLjava_util_List_;
		}

		/// <summary>
		/// The long arrives by value and the list as a borrowed reference. The returned JSONObject
		/// is converted back to a JNI reference for Java.
		/// </summary>
		static IntPtr n_ReadMainEvents_JLjava_util_List_ (IntPtr jnienv, IntPtr native__this, long p0, IntPtr native_p1)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The borrowed Java list is shown to the override as IList<Java.Lang.Integer> without
			// taking over its reference.
			global::System.Collections.Generic.IList<global::Java.Lang.Integer> p1 = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			// The override's JSONObject goes to Java as a new local reference, or IntPtr.Zero when
			// it returns null.
			return JNIEnv.ToLocalJniHandle (__this.ReadMainEvents (p0, p1));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='readMainEvents' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.util.List&lt;java.lang.Integer&gt;']]"
		[Register ("readMainEvents", "(JLjava/util/List;)Lorg/json/JSONObject;", "GetReadMainEvents_JLjava_util_List_Handler")]
		public virtual unsafe global::Org.Json.JSONObject ReadMainEvents (long p0, global::System.Collections.Generic.IList<global::Java.Lang.Integer> p1)
		{
			// "J" (long) comes before "Ljava/util/List;", so slot 0 holds the long and slot 1
			// holds the list.
			const string __id = "readMainEvents.(JLjava/util/List;)Lorg/json/JSONObject;";
			// A local reference owned by this method, released in finally after the call returns.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The long is copied by value into the first slot.
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				// Returns a local reference to the JSONObject from Java, or a zero handle.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The wrapper takes over the returned reference. This happens before finally,
				// which frees only the list and not the result.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the list reference made from p1, whether the call returned or threw.
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached delegate for readVersionInfoFromColumId, which takes a boxed java.lang.Integer.
		/// </summary>
		static Delegate cb_readVersionInfoFromColumId_Ljava_lang_Integer_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on ReadVersionInfoFromColumId.
		/// </summary>
		static Delegate GetReadVersionInfoFromColumId_Ljava_lang_Integer_Handler ()
		{
			// Func<IntPtr, IntPtr, IntPtr, IntPtr>: the Integer arrives as an object reference,
			// not as a primitive int.
			if (cb_readVersionInfoFromColumId_Ljava_lang_Integer_ == null)
				cb_readVersionInfoFromColumId_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ReadVersionInfoFromColumId_Ljava_lang_Integer_);
			return cb_readVersionInfoFromColumId_Ljava_lang_Integer_;
		}

		/// <summary>
		/// The boxed Integer reference is borrowed from Java and wrapped, and the JSONObject result
		/// goes back as a new local reference.
		/// </summary>
		static IntPtr n_ReadVersionInfoFromColumId_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Umeng.Analytics.Process.UMProcessDBHelper __this = global::Java.Lang.Object.GetObject<global::Com.Umeng.Analytics.Process.UMProcessDBHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A null reference gives a null Integer, so an override must handle a missing value.
			global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ReadVersionInfoFromColumId (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.analytics.process']/class[@name='UMProcessDBHelper']/method[@name='readVersionInfoFromColumId' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("readVersionInfoFromColumId", "(Ljava/lang/Integer;)Lorg/json/JSONObject;", "GetReadVersionInfoFromColumId_Ljava_lang_Integer_Handler")]
		public virtual unsafe global::Org.Json.JSONObject ReadVersionInfoFromColumId (global::Java.Lang.Integer p0)
		{
			// The parameter is the boxed type Ljava/lang/Integer;, so a C# int cannot be passed
			// here directly.
			const string __id = "readVersionInfoFromColumId.(Ljava/lang/Integer;)Lorg/json/JSONObject;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The Integer passes its existing handle, so nothing is created or freed; null
				// becomes IntPtr.Zero.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Takes over the returned local reference; a zero handle gives a null JSONObject.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}

namespace Com.Umeng.Commonsdk.Debug {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.debug']/interface[@name='UInterface']"
	[Register ("com/umeng/commonsdk/debug/UInterface", "", "Com.Umeng.Commonsdk.Debug.IUInterfaceInvoker")]
	public interface IUInterface : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.debug']/interface[@name='UInterface']/method[@name='log' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("log", "(Ljava/lang/String;Ljava/lang/String;)V", "GetLog_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Debug.IUInterfaceInvoker, UMeng")]
		void Log (string p0, string p1);

	}

}

namespace Com.Umeng.Commonsdk.Framework {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']"
	[Register ("com/umeng/commonsdk/framework/UMLogDataProtocol", "", "Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker")]
	public interface IUMLogDataProtocol : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']/method[@name='removeCacheData' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("removeCacheData", "(Ljava/lang/Object;)V", "GetRemoveCacheData_Ljava_lang_Object_Handler:Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker, UMeng")]
		void RemoveCacheData (global::Java.Lang.Object p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']/method[@name='setupReportData' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setupReportData", "(J)Lorg/json/JSONObject;", "GetSetupReportData_JHandler:Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker, UMeng")]
		global::Org.Json.JSONObject SetupReportData (long p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']/method[@name='workEvent' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='int']]"
		[Register ("workEvent", "(Ljava/lang/Object;I)V", "GetWorkEvent_Ljava_lang_Object_IHandler:Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker, UMeng")]
		void WorkEvent (global::Java.Lang.Object p0, int p1);

	}

}

namespace Com.Umeng.Commonsdk.Framework {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']"
	[Register ("com/umeng/commonsdk/framework/UMSenderStateNotify", "", "Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker")]
	public interface IUMSenderStateNotify : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']/method[@name='onConnectionAvailable' and count(parameter)=0]"
		[Register ("onConnectionAvailable", "()V", "GetOnConnectionAvailableHandler:Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker, UMeng")]
		void OnConnectionAvailable ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']/method[@name='onSenderIdle' and count(parameter)=0]"
		[Register ("onSenderIdle", "()V", "GetOnSenderIdleHandler:Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker, UMeng")]
		void OnSenderIdle ();

	}

}

namespace Com.Umeng.Commonsdk.Statistics.Internal {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintChangeCallback']"
	[Register ("com/umeng/commonsdk/statistics/internal/UMImprintChangeCallback", "", "Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintChangeCallbackInvoker")]
	public interface IUMImprintChangeCallback : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintChangeCallback']/method[@name='onImprintValueChanged' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onImprintValueChanged", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnImprintValueChanged_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintChangeCallbackInvoker, UMeng")]
		void OnImprintValueChanged (string p0, string p1);

	}

}
