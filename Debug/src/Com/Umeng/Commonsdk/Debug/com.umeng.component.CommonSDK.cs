using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Umeng.Commonsdk.Debug
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.debug']/interface[@name='UInterface']"
	[global::Android.Runtime.Register ("com/umeng/commonsdk/debug/UInterface", "", "Com.Umeng.Commonsdk.Debug.IUInterfaceInvoker")]
	public interface IUInterface : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.debug']/interface[@name='UInterface']/method[@name='log' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("log", "(Ljava/lang/String;Ljava/lang/String;)V", "GetLog_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Debug.IUInterfaceInvoker, UMeng")]
		void Log (string p0, string p1);

	}
}

namespace Com.Umeng.Commonsdk.Framework
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']"
	[global::Android.Runtime.Register ("com/umeng/commonsdk/framework/UMLogDataProtocol", "", "Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker")]
	public interface IUMLogDataProtocol : IJavaObject {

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

namespace Com.Umeng.Commonsdk.Framework
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']"
	[global::Android.Runtime.Register ("com/umeng/commonsdk/framework/UMSenderStateNotify", "", "Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker")]
	public interface IUMSenderStateNotify : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']/method[@name='onConnectionAvailable' and count(parameter)=0]"
		[Register ("onConnectionAvailable", "()V", "GetOnConnectionAvailableHandler:Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker, UMeng")]
		void OnConnectionAvailable ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']/method[@name='onSenderIdle' and count(parameter)=0]"
		[Register ("onSenderIdle", "()V", "GetOnSenderIdleHandler:Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker, UMeng")]
		void OnSenderIdle ();

	}
}

namespace Com.Umeng.Commonsdk.Statistics.Internal
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintChangeCallback']"
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/internal/UMImprintChangeCallback", "", "Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintChangeCallbackInvoker")]
	public interface IUMImprintChangeCallback : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintChangeCallback']/method[@name='onImprintValueChanged' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onImprintValueChanged", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnImprintValueChanged_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintChangeCallbackInvoker, UMeng")]
		void OnImprintValueChanged (string p0, string p1);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintPreProcessCallback']"
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/internal/UMImprintPreProcessCallback", "", "Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintPreProcessCallbackInvoker")]
	public interface IUMImprintPreProcessCallback : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintPreProcessCallback']/method[@name='onPreProcessImprintKey' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onPreProcessImprintKey", "(Ljava/lang/String;Ljava/lang/String;)Z", "GetOnPreProcessImprintKey_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintPreProcessCallbackInvoker, UMeng")]
		bool OnPreProcessImprintKey (string p0, string p1);

	}
}

namespace Com.Umeng.Commonsdk.Utils
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.utils']/interface[@name='FileLockCallback']"
	[global::Android.Runtime.Register ("com/umeng/commonsdk/utils/FileLockCallback", "", "Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker")]
	public interface IFileLockCallback : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.utils']/interface[@name='FileLockCallback']/method[@name='onFileLock' and count(parameter)=2 and parameter[1][@type='java.io.File'] and parameter[2][@type='int']]"
		[Register ("onFileLock", "(Ljava/io/File;I)Z", "GetOnFileLock_Ljava_io_File_IHandler:Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker, UMeng")]
		bool OnFileLock (global::Java.IO.File p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.utils']/interface[@name='FileLockCallback']/method[@name='onFileLock' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onFileLock", "(Ljava/lang/String;)Z", "GetOnFileLock_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker, UMeng")]
		bool OnFileLock (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.utils']/interface[@name='FileLockCallback']/method[@name='onFileLock' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("onFileLock", "(Ljava/lang/String;Ljava/lang/Object;)Z", "GetOnFileLock_Ljava_lang_String_Ljava_lang_Object_Handler:Com.Umeng.Commonsdk.Utils.IFileLockCallbackInvoker, UMeng")]
		bool OnFileLock (string p0, global::Java.Lang.Object p1);

	}
}

namespace Com.Wireless.Security.Securityenv.Sdk
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.wireless.security.securityenv.sdk']/interface[@name='ISecurityEnvInitListener']"
	[global::Android.Runtime.Register ("com/wireless/security/securityenv/sdk/ISecurityEnvInitListener", "", "Com.Wireless.Security.Securityenv.Sdk.ISecurityEnvInitListenerInvoker")]
	public interface ISecurityEnvInitListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.wireless.security.securityenv.sdk']/interface[@name='ISecurityEnvInitListener']/method[@name='onUMIDInitFinished' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("onUMIDInitFinished", "(Ljava/lang/String;I)V", "GetOnUMIDInitFinished_Ljava_lang_String_IHandler:Com.Wireless.Security.Securityenv.Sdk.ISecurityEnvInitListenerInvoker, UMeng")]
		void OnUMIDInitFinished (string p0, int p1);

	}
}
