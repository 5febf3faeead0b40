// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (the Unity engine and an Android
// device are not available here). A stand-in device answers the few Java calls the game makes: the
// activity, its UI mode service and the current UI mode type, which the host sets.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// For the host: the device's UI mode type (Configuration.UI_MODE_TYPE_*): 1 normal, 4 television.
		public static int DeviceUiModeType = 1;

		static AndroidJavaObject()
		{
			Host.Resetting += () => DeviceUiModeType = 1;
		}

		private readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == "android.app.Activity" && methodName == "getSystemService" && args.Length == 1 && (string)args[0] == "uimode")
			{
				return (T)(object)new AndroidJavaObject("android.app.UiModeManager");
			}
			if (className == "android.app.UiModeManager" && methodName == "getCurrentModeType")
			{
				return (T)(object)DeviceUiModeType;
			}
			throw new InvalidOperationException("No such Java method on the stand-in device: " + className + "." + methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			}
			throw new InvalidOperationException("No such Java field on the stand-in device: " + className + "." + fieldName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
