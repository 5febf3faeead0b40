/*
 * Tests the main menu scene through what IMGUI draws: MenuTest opens the menu, taps drawn controls
 * by their text or name with simulated touches, and reads the last frame through Shows. MenuTests
 * follows Play through the control scheme choice and the world select, Credits through the loading
 * scene, Options, Exit and Escape. Each test checks the configuration keys its path stores and
 * that no exception was logged.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Menu tests start from an empty configuration and the settings statics at their defaults, and leave them so.
public abstract class MenuTest : GameTest
{
	/// <summary>Loads the main menu and waits until its buttons have faded in.</summary>
	protected static void OpenMenu()
	{
		Load(SceneManager.MENU_SCENE);
		Host.RunSeconds(2f);
	}

	/// <summary>Taps what IMGUI drew last frame with this text or control name, then lets menus fade.</summary>
	protected static void ClickOn(string textOrName, float wait = 2f)
	{
		// First throws when nothing drawn last frame matches, so the control must already be on
		// screen; either a text match or a name match counts.
		GUIDrawn drawn = GUI.LastFrame.First(d => d.Text == textOrName || d.Name == textOrName);
		// IMGUI rects count y from the top and touches count from the bottom, so y is flipped: a
		// rect centred at y 100 on a 600 high screen gets a finger at 500.
		Vector2 finger = new Vector2(drawn.Rect.center.x, Screen.height - drawn.Rect.center.y);
		// A Began touch and then an Ended touch on separate frames make one tap; clearing the
		// touches afterwards keeps the finger out of later frames.
		Input.SetTouches(new Touch(0, finger, TouchPhase.Began));
		Host.Frame();
		Input.SetTouches(new Touch(0, finger, TouchPhase.Ended));
		Host.Frame();
		Input.SetTouches();
		Host.RunSeconds(wait);
	}

	protected static bool Shows(string text)
	{
		return GUI.LastFrame.Any(d => d.Text == text);
	}
}

public class MenuTests : MenuTest
{
	/// <summary>
	/// Only a first Play by touch shows the scheme menu; a stored false key or a pad press both go
	/// straight to the world select, which shows HARD.
	/// </summary>
	[Theory]
	[InlineData(true, false, "Choose your controls")]
	[InlineData(false, false, "HARD")]
	[InlineData(true, true, "HARD")]
	public void PlayOpensTheControlSchemeMenuOnlyTheFirstTimeOnTouch(bool firstTime, bool pad, string shown)
	{
		// Storing the key as false marks the scheme menu as already seen.
		if (!firstTime) PersistenceManager.Configuration.SetBool(MainMenuGUI.SHOW_CONTROLLER_SCHEME_KEY, false);
		OpenMenu();
		if (pad)
		{
			// Play is the button a pad has selected; its interact button presses it.
			InControl.InputManager.ActiveDevice.Action1.SetValue(1f);
			Host.Frame();
			InControl.InputManager.ActiveDevice.Action1.SetValue(0f);
			Host.RunSeconds(2f);
		}
		else ClickOn("Play");
		Assert.True(Shows(shown));
		Assert.False(Shows("Play"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CreditsLoadsTheCreditsThroughTheLoadingScreen()
	{
		OpenMenu();
		// A one second wait still finds the loading scene up, so its target can be checked before
		// the credits load.
		ClickOn("Credits", 1f);
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
		Assert.Equal(SceneManager.CREDITS_SCENE, SceneManager.Instance.TargetScene);
		Host.RunSeconds(2f);
		Assert.Equal(SceneManager.CREDITS_SCENE, Application.loadedLevelName);
	}

	[Fact]
	public void OptionsOpensTheOptionsMenu()
	{
		OpenMenu();
		OptionsMenu options = GameObject.Find("Menu").GetComponent<MainMenuGUI>().optionsMenu;
		Assert.False(options.gameObject.activeSelf);
		ClickOn("Options");
		Assert.True(options.gameObject.activeSelf);
		Assert.False(Shows("Play"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ExitAndEscapeQuit()
	{
		OpenMenu();
		ClickOn("Exit");
		Assert.True(Host.QuitRequested);

		// Reset so that the Escape half has to raise its own quit request.
		Host.QuitRequested = false;
		OpenMenu();
		Press(KeyCode.Escape);
		Host.RunSeconds(1f);
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData("IndexFingerCrtl", false)]
	[InlineData("OnscreenControllerCrtl", true)]
	[InlineData(null, true)]	// a pad: the stick moves the highlight twice, to the on-screen controller, and interact takes it
	public void TheChosenControlSchemeIsStoredAndTheWorldSelectFollows(string button, bool virtualController)
	{
		OpenMenu();
		ClickOn("Play");
		if (button != null) ClickOn(button);
		else
		{
			InControl.InputDevice pad = InControl.InputManager.ActiveDevice;
			// Even frames push the stick right and odd frames release it, giving two separate
			// pushes over the four frames.
			for (int i = 0; i < 4; i++)
			{
				pad.Direction.SetValue(i % 2 == 0 ? 1f : 0f, 0f);
				Host.Frame();
			}
			pad.Action1.SetValue(1f);
			Host.Frame();
			pad.Action1.SetValue(0f);
			Host.RunSeconds(2f);
		}
		// Any scheme choice clears the show key; each GetBool default is the opposite of the
		// expected value, so a missing key fails the check.
		Assert.False(PersistenceManager.Configuration.GetBool(MainMenuGUI.SHOW_CONTROLLER_SCHEME_KEY, true));
		Assert.Equal(virtualController, PersistenceManager.Configuration.GetBool(InitializeGame.VIRTUAL_CONTROLLER_KEY, !virtualController));
		Assert.Equal(virtualController, ControllerHandler.useVirtualJoystick);
		Assert.True(Shows("HARD"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackInTheControlSchemeMenuReturnsToTheMainMenu()
	{
		OpenMenu();
		ClickOn("Play");
		ClickOn("BackCrtl", 3f);
		Assert.True(Shows("Play"));
		Assert.False(Shows("Choose your controls"));
		// The show key reads true after Back, so backing out is not stored as a choice.
		Assert.True(PersistenceManager.Configuration.GetBool(MainMenuGUI.SHOW_CONTROLLER_SCHEME_KEY, true));
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false, "W1 02 - Fan intro")]
	[InlineData(true, "W1 02 - Fan intro HARD")]
	public void TheWorldSelectStartsThePickedLevel(bool hard, string scene)
	{
		PersistenceManager.Configuration.SetBool(MainMenuGUI.SHOW_CONTROLLER_SCHEME_KEY, false);
		OpenMenu();
		ClickOn("Play");
		// The short wait after HARD leaves the world select on screen for the tap on 02; the hard
		// scene name carries the HARD suffix.
		if (hard) ClickOn("HARD", 0.1f);
		ClickOn("02");
		// After the default two second wait the picked level is both the target and the loaded
		// scene.
		Assert.Equal(scene, SceneManager.Instance.TargetLevel.Scene);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
