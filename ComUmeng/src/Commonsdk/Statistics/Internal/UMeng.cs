/*
 * Declares three C# interfaces bound to Java interfaces through Register attributes, so managed
 * classes can implement callbacks that Java code calls. Each attribute gives the Java type or
 * method name, its JNI signature and the invoker or handler used for the call. The interfaces
 * share no state and need no call order.
 */
using Android.Runtime;
using System;

namespace Com.Umeng.Commonsdk.Statistics.Internal
{
	/// <summary>
	/// The JNI signature (String, String)Z maps two Java strings to the managed parameters and a
	/// Java boolean to the bool result.
	/// </summary>
	[Register ("com/umeng/commonsdk/statistics/internal/UMImprintPreProcessCallback", "", "Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintPreProcessCallbackInvoker")]
	public interface IUMImprintPreProcessCallback : IJavaObject, IDisposable {
		// The following are methods from: Com.Umeng.Commonsdk.Statistics.Internal.UMImprintPreProcessCallback

		[Register ("onPreProcessImprintKey", "(Ljava/lang/String;Ljava/lang/String;)Z", "GetOnPreProcessImprintKey_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintPreProcessCallbackInvoker, UMeng")]
		bool OnPreProcessImprintKey (string firstLine, string imprintKey);

	}
}
namespace Com.Umeng.Commonsdk.Utils
{
	/// <summary>
	/// Java tells the three OnFileLock overloads apart only by JNI signature, so each one names its
	/// own handler.
	/// </summary>
	[Register ("com/umeng/commonsdk/utils/FileLockCallback", "", "Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker")]
	public interface IFileLockCallback : IJavaObject, IDisposable {
		// The following are methods from: Com.Umeng.Commonsdk.Utils.FileLockCallback

		[Register ("onFileLock", "(Ljava/io/File;I)Z", "GetOnFileLock_Ljava_io_File_IHandler:Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker, UMeng")]
		bool OnFileLock (global::Java.IO.File file, int tryMax);

		[Register ("onFileLock", "(Ljava/lang/String;)Z", "GetOnFileLock_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker, UMeng")]
		bool OnFileLock (string filePath);

		/// <summary>
		/// The Java Object argument arrives as Java.Lang.Object, not as a managed object.
		/// </summary>
		[Register ("onFileLock", "(Ljava/lang/String;Ljava/lang/Object;)Z", "GetOnFileLock_Ljava_lang_String_Ljava_lang_Object_Handler:Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker, UMeng")]
		bool OnFileLock (string filePath, global::Java.Lang.Object syncObject);

	}
}
namespace Com.Wireless.Security.Securityenv.Sdk
{
	/// <summary>
	/// The trailing V in the signature marks a void Java return.
	/// </summary>
	[Register ("com/wireless/security/securityenv/sdk/ISecurityEnvInitListener", "", "Com.Wireless.Security.Securityenv.Sdk.ISecurityEnvInitListenerInvoker")]
	public interface ISecurityEnvInitListener : IJavaObject, IDisposable {
		// The following are methods from: Com.Wireless.Security.Securityenv.Sdk.ISecurityEnvInitListener

		[Register ("onUMIDInitFinished", "(Ljava/lang/String;I)V", "GetOnUMIDInitFinished_Ljava_lang_String_IHandler:Com.Wireless.Security.Securityenv.Sdk.ISecurityEnvInitListenerInvoker, UMeng")]
		void OnUMIDInitFinished (string umid, int resultCode);

	}
}
