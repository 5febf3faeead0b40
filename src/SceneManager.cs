using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the game's scenes and loads them. A level is loaded through the loading screen: the level
/// (TargetLevel) or scene (TargetScene) to go to is noted, the loading screen is loaded, and its
/// LoadNextLevel calls LoadNextLevel again, which starts the asynchronous load (LoadOperation) and
/// holds the scene's activation until the loading screen allows it.
/// </summary>
public class SceneManager : MonoBehaviour {
	public const string SERIAL_KEY_SCENE = "Serial Key";
	public const string MENU_SCENE = "Main Menu";
	public const string LOADING_SCENE = "Loading Screen";
	public const string CREDITS_SCENE = "Credits";

	/// <summary>
	/// The worlds in play order, each with its levels in play order. Every level has a normal scene
	/// and a HARD scene, named as Level.Scene says.
	/// </summary>
	private static readonly string[][] WORLDS = {
		new [] { "Basic intro", "Fan intro", "Trampoline intro" },
		new [] { "Glove intro", "Pillows", "Portal intro" },
		new [] { "Slopes", "Stairs", "Dogs" },
		new [] { "Manholes", "Trains", "Rooftops" },
	};

	public class Level {
		public readonly int WorldID;
		public readonly int LevelID;
		public readonly string Name;
		public readonly bool IsHard;

		public Level(int worldID, int levelID, string name, bool isHard) {
			WorldID = worldID;
			LevelID = levelID;
			Name = name;
			IsHard = isHard;
		}

		/// <summary>
		/// "W1 01 - Basic intro" for world and level one, with " HARD" added for the hard scene.
		/// </summary>
		public string Scene {
			get { return string.Format("W{0} {1:00} - {2}{3}", WorldID + 1, LevelID + 1, Name, IsHard ? " HARD" : ""); }
		}

		public override string ToString() {
			return Scene;
		}
	}

	/// <summary>
	/// Every level: the normal ones in play order, then the HARD ones in play order.
	/// </summary>
	public static readonly List<Level> Levels = new List<Level>();

	static SceneManager() {
		foreach (bool hard in new [] { false, true }) {
			for (int world = 0; world < WORLDS.Length; world++) {
				for (int level = 0; level < WORLDS[world].Length; level++) {
					Levels.Add(new Level(world, level, WORLDS[world][level], hard));
				}
			}
		}
	}

	private static SceneManager instance;

	public static SceneManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SceneManager>();
				if (instance == null) {
					instance = new GameObject("SceneManager", typeof(SceneManager)).GetComponent<SceneManager>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// The level whose scene is loaded, null outside levels.
	/// </summary>
	public Level CurrentLevel {
		get { return Levels.Find(level => level.Scene == Application.loadedLevelName); }
	}

	public Level TargetLevel { get; private set; }
	public string TargetScene { get; private set; }
	public AsyncOperation LoadOperation { get; private set; }

	/// <summary>
	/// Time.time when the current scene was loaded.
	/// </summary>
	public float SceneStartTime { get; private set; }

	public bool IsLevelOne {
		get { Level level = CurrentLevel; return level != null && level.WorldID == 0 && level.LevelID == 0; }
	}

	public bool IsHard {
		get { Level level = CurrentLevel; return level != null && level.IsHard; }
	}

	public bool IsCredits {
		get { return Application.loadedLevelName == CREDITS_SCENE; }
	}

	void Awake() {
		SceneStartTime = Time.time;
	}

	void OnLevelWasLoaded(int level) {
		SceneStartTime = Time.time;
	}

	/// <summary>
	/// In the loading screen, starts loading the target. Elsewhere, goes through the loading screen
	/// to the level after the current one (of the same difficulty), to the credits after the last
	/// level, and to the menu from any scene that is not a level.
	/// </summary>
	public void LoadNextLevel() {
		if (Application.loadedLevelName == LOADING_SCENE) {
			LoadOperation = Application.LoadLevelAsync(TargetScene ?? TargetLevel.Scene);
			LoadOperation.allowSceneActivation = false;
			return;
		}
		Level current = CurrentLevel;
		if (current == null) {
			GoThroughLoadingScreen(null, MENU_SCENE);
			return;
		}
		int next = Levels.IndexOf(current) + 1;
		if (next < Levels.Count && Levels[next].IsHard == current.IsHard) {
			GoThroughLoadingScreen(Levels[next], null);
		} else {
			GoThroughLoadingScreen(null, CREDITS_SCENE);
		}
	}

	/// <summary>
	/// Starts the chosen level (WorldSelectMenu).
	/// </summary>
	public void LoadLevel(Level level) {
		GoThroughLoadingScreen(level, null);
	}

	public void ReloadCurrentLevel() {
		Load(Application.loadedLevelName);
	}

	public void LoadMenu() {
		Load(MENU_SCENE);
	}

	public void LoadCredits() {
		GoThroughLoadingScreen(null, CREDITS_SCENE);
	}

	/// <summary>
	/// The serial-key check: the menu is loaded only once a key has been accepted. Nothing in this
	/// build accepts one, so the serial-key scene is loaded.
	/// </summary>
	public void LoadSerialKeyOrMenu() {
		if (serialKeyAccepted) {
			LoadMenu();
		} else {
			Load(SERIAL_KEY_SCENE);
		}
	}

	private bool serialKeyAccepted;

	private void GoThroughLoadingScreen(Level level, string scene) {
		TargetLevel = level;
		TargetScene = scene;
		Load(LOADING_SCENE);
	}

	/// <summary>
	/// The world is back in the Overworld state until the next level's spawn controller starts it.
	/// </summary>
	private void Load(string scene) {
		WorldState.SetState(WorldState.State.Overworld);
		WorldState.SetSubState(WorldState.SubState.None);
		Application.LoadLevel(scene);
	}
}
