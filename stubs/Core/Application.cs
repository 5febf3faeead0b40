// Stand-in for UnityEngine's Application and AsyncOperation (the Unity engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string levelName;
		internal int levelIndex;
		internal int frames;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string m_persistentDataPath;
		internal static LogCallback logHandler;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return false; } }

		public static string persistentDataPath
		{
			get
			{
				if (m_persistentDataPath == null) SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent"));
				return m_persistentDataPath;
			}
		}

		// Host side: where persistent files go (PlayerPrefs keep theirs there too).
		public static void SetPersistentDataPath(string path)
		{
			Directory.CreateDirectory(path);
			m_persistentDataPath = path;
			PlayerPrefs.Reload();
		}

		public static void RegisterLogCallback(LogCallback handler) { logHandler = handler; }

		// Loads happen at the end of the frame (Host).
		public static void LoadLevel(string name)
		{
			int index = LevelIndex(name);
			if (index >= -1) Host.RequestLoad(name, index);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			int index = LevelIndex(name);
			return index >= -1 ? Host.RequestLoadAsync(name, index) : null;
		}

		// The build index of a scene; -1 when the host keeps no list; -2 (error) when the list lacks it.
		static int LevelIndex(string name)
		{
			if (Host.SceneNames.Count == 0) return -1;
			int index = Host.SceneNames.IndexOf(name);
			if (index >= 0) return index;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return -2;
		}

		public static void Quit()
		{
			if (Host.QuitRequested) return;
			Host.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}

		internal static void Reset()
		{
			m_persistentDataPath = null;
			logHandler = null;
			loadedLevel = 0;
			loadedLevelName = null;
			targetFrameRate = -1;
			systemLanguage = SystemLanguage.English;
		}
	}
}
