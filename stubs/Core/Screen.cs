// Stand-in for UnityEngine's Screen, QualitySettings and SystemInfo: a plain Android device, with the quality
// levels the host gives from the project's settings (the Unity engine is not available here).

namespace UnityEngine
{
	public static class Screen
	{
		static int nativeWidth = 1280, nativeHeight = 720;

		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen = true;
		public static bool showCursor = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		static Screen() { Reset(); }

		// The display the device has (native resolution); also the size the game draws at.
		public static Resolution currentResolution
		{
			get { Resolution r = new Resolution(); r.width = nativeWidth; r.height = nativeHeight; r.refreshRate = 60; return r; }
		}

		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
			fullScreen = fullscreen;
		}

		// Host side: the device's display.
		public static void SetDisplay(int w, int h)
		{
			nativeWidth = w;
			nativeHeight = h;
			width = w;
			height = h;
		}

		internal static void Reset()
		{
			SetDisplay(1280, 720);
			fullScreen = true;
			showCursor = true;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class QualitySettings
	{
		static string[] levels = new string[0];
		static int[] levelAntiAliasing = new int[0];
		static int level;

		public static int antiAliasing;
		public static int vSyncCount;

		public static string[] names { get { return (string[])levels.Clone(); } }

		// Host side: the project's quality levels, each with its anti-aliasing.
		public static void SetLevels(string[] names, int[] antiAliasing)
		{
			levels = names;
			levelAntiAliasing = antiAliasing;
		}

		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, levels.Length - 1);
			antiAliasing = levelAntiAliasing[level];
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static string deviceUniqueIdentifier { get { return "0000-stand-in-device"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int supportsStencil { get { return 1; } }
		public static bool supportsImageEffects { get { return true; } }
	}
}
