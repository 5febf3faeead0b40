// The start example: does the engine's part and no more. It builds the first scene (a GameObject with
// InitializeGame, or the scene named as the first argument), runs the frame loop, and prints what the
// game logs and each scene it loads. Lines on standard input drive it: "run SECONDS", "click X Y"
// (screen pixels, y up), "key NAME" (a KeyCode, pressed for one frame), "button NAME" (clicks the UI button
// of that object, as the engine's input module would), "screen" (what the GUI drew), "quit".
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		Scenes.Install();
		Action<string> build = Host.SceneBuilder;
		Host.SceneBuilder = name => { Console.WriteLine("== scene loaded: " + name); build(name); };
		Application.LoadLevel(args.Length > 0 ? args[0] : Scenes.BOOT);
		Host.RunSeconds(3f);
		string line = Console.IsInputRedirected ? Console.In.ReadLine() : null;
		for (; line != null && !Host.QuitRequested; line = Console.In.ReadLine())
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			if (word[0] == "quit") break;
			if (word[0] == "run") Host.RunSeconds(float.Parse(word[1]));
			if (word[0] == "click") Click(new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0f));
			if (word[0] == "key") Press((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
			if (word[0] == "button") GameObject.Find(line.Substring(7)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			if (word[0] == "screen") foreach (GUIDrawn drawn in GUI.LastFrame) Console.WriteLine("  " + drawn);
		}
		Console.WriteLine("Scene at the end: " + Application.loadedLevelName + (Host.QuitRequested ? " (the game quit)" : ""));
	}

	static void Click(Vector3 position)
	{
		Input.SetMousePosition(position);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.SetMouseButton(0, false);
		Host.Run(2);
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.Frame();
		Input.SetKey(key, false);
		Host.Run(2);
	}
}
