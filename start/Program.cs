// The start example: does the engine's part and no more. It builds the first scene (a GameObject with
// InitializeGame, or the scene named as the first argument), runs the frame loop, and prints what the
// game logs and each scene it loads. Lines on standard input drive it: "run SECONDS", "click X Y"
// (screen pixels, y up), "touch X Y [SECONDS]" (a finger held there, a tap without SECONDS), "key NAME"
// (a KeyCode, pressed for one frame), "button NAME" (clicks the UI button or toggle of that object, as the
// engine's input module would), "hold NAME SECONDS" (presses that object's event trigger and lets go),
// "screen" (what the GUI drew), "quit".
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	static void Main(string[] args)
	{
		Scenes.Install();
		Handheld.MovieSeconds = 2f;	// the viewer taps a movie away after 2 s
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
			if (word[0] == "touch") Touch(new Vector2(float.Parse(word[1]), float.Parse(word[2])), word.Length > 3 ? float.Parse(word[3]) : 0f);
			if (word[0] == "key") Press((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
			if (word[0] == "button") Button(line.Substring(7));
			if (word[0] == "hold") Hold(string.Join(" ", word, 1, word.Length - 2), float.Parse(word[word.Length - 1]));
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

	static void Touch(Vector2 position, float seconds)
	{
		Input.SetTouches(new Touch(0, position, TouchPhase.Began));
		Host.Frame();
		Input.SetTouches(new Touch(0, position, TouchPhase.Stationary));
		Host.RunSeconds(seconds);
		Input.SetTouches(new Touch(0, position, TouchPhase.Ended));
		Host.Frame();
		Input.SetTouches();
		Host.Run(2);
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.Frame();
		Input.SetKey(key, false);
		Host.Run(2);
	}

	// A click on a button invokes it; on a toggle it flips it.
	static void Button(string name)
	{
		GameObject target = Find(name);
		if (target == null) return;
		Toggle toggle = target.GetComponent<Toggle>();
		if (toggle != null) toggle.isOn = !toggle.isOn;
		else target.GetComponent<Button>().onClick.Invoke();
		Host.Run(2);
	}

	// Pointer down on the object's event trigger, then pointer up after the time given (a button there is clicked).
	static void Hold(string name, float seconds)
	{
		GameObject target = Find(name);
		if (target == null) return;
		EventTrigger trigger = target.GetComponent<EventTrigger>();
		trigger.OnPointerDown(new BaseEventData());
		Host.RunSeconds(seconds);
		trigger.OnPointerUp(new BaseEventData());
		Button button = target.GetComponent<Button>();
		if (button != null) button.onClick.Invoke();
		Host.Run(2);
	}

	static GameObject Find(string name)
	{
		GameObject found = GameObject.Find(name);
		if (found == null) Console.WriteLine("No active object named " + name);
		return found;
	}
}
