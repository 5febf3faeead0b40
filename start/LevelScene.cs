// A level scene, built from code as the engine would load it.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLevel(SceneManager.Level level) { new GameObject("Level " + level); }
}
