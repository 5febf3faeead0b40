/*
 * Tests pausing a level. Escape or lost focus pauses with the in-game menu shown and freezes
 * Time.time, and Escape resumes. The Retry and Main Menu buttons leave a scene that is not paused,
 * and the sound and on-screen controller toggles apply their settings. Show Controls covers the
 * pause menu until Escape returns to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayPauseTests : PlayTest
{
	/// <summary>
	/// Found anew on each access rather than cached.
	/// </summary>
	static IngameMenu Menu { get { return Object.FindObjectOfType<IngameMenu>(); } }

	[Fact]
	public void EscapePausesTheLevelWithItsMenuAndResumesIt()
	{
		Play();
		Press(KeyCode.Escape);
		Assert.True(TimeManager.IsPaused);
		Assert.True(Menu.MenuShown);
		Transform layout = Menu.transform.Find("Bar/Horizontal Layout");
		// Only children whose names end in Button are compared, in their layout order.
		Assert.Equal(new[] { "Retry Button", "Main Menu Button", "Sound Button", "Virtual Controller Button" },
			layout.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("Button")));
		float time = Time.time;
		Host.RunSeconds(1f);
		// A second of paused frames leaves Time.time exactly where it was.
		Assert.Equal(time, Time.time);

		Press(KeyCode.Escape);
		Assert.False(TimeManager.IsPaused);
		Assert.False(Menu.MenuShown);
		Host.RunSeconds(0.5f);
		// After resuming, half a second adds half a second of game time, checked to one decimal
		// place.
		Assert.Equal(time + 0.5f, Time.time, 1);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// A level of -1 stands for the main menu scene; 0 is the first level, which Retry reloads.
	/// </summary>
	[Theory]
	[InlineData("Retry Button", 0)]
	[InlineData("Main Menu Button", -1)]
	public void PauseMenuButtonsLeaveTheLevelUnpaused(string button, int level)
	{
		Play();
		Press(KeyCode.Escape);
		GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
		Host.Run(3);
		Assert.False(TimeManager.IsPaused);
		Assert.Equal(level < 0 ? SceneManager.MENU_SCENE : SceneManager.Levels[level].Scene, Application.loadedLevelName);
		// Three frames after the button, the scene is not in the Playing state.
		Assert.NotEqual(WorldState.State.Playing, WorldState.CurrentState);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SoundAndVirtualControllerSwitchesTakeEffectOnResume()
	{
		Play();
		Press(KeyCode.Escape);
		GameObject sound = GameObject.Find("Sound Button");
		sound.GetComponent<Toggle>().isOn = false;
		GameObject.Find("Virtual Controller Button").GetComponent<Toggle>().isOn = true;
		// Switching sound off mutes the listener at once, swaps the toggle's sprite and stores the
		// audio key as false while the menu is still open.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Same(sound.GetComponent<ToggleImage>().offSprites[0], sound.GetComponent<Image>().sprite);
		Assert.False(PersistenceManager.Configuration.GetBool(InitializeGame.AUDIO_KEY, true));
		Press(KeyCode.Escape);
		// The virtual controller key is stored by the time play resumes.
		Assert.True(PersistenceManager.Configuration.GetBool(InitializeGame.VIRTUAL_CONTROLLER_KEY, false));

		UMJDemo_Joystick onScreen = Object.FindObjectOfType<UMJDemo_Joystick>();
		// The on-screen joystick is driven through its fields: a unit diagonal, a touch force of
		// 100 and TouchDown, which must carry the player more than a unit along x in 0.4 seconds.
		onScreen.JSK_DirectionNormalized = new Vector2(0.7071f, 0.7071f);
		onScreen.JSK_TouchForce = 100f;
		onScreen.TouchDown = true;
		Vector3 start = Player.transform.position;
		Host.RunSeconds(0.4f);
		Assert.True(Player.transform.position.x - start.x > 1f, "moved " + (Player.transform.position - start));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ShowControlsCoversThePauseMenuUntilBack()
	{
		Play();
		Press(KeyCode.Escape);
		IngameControllerMenu controls = Object.FindObjectOfType<IngameControllerMenu>();
		GameObject.Find("Show Controls Button").GetComponent<Button>().onClick.Invoke();
		Host.RunSeconds(1.5f);
		Assert.True(controls.ShowMenu);
		Assert.False(Menu.MenuShown);
		// The controller texture drawn last frame shows that the controls screen is up.
		Assert.Contains(GUI.LastFrame, d => d.Texture == controls.controllerTexture);

		Press(KeyCode.Escape);	// goes back to the pause menu, does not resume
		Host.RunSeconds(1.5f);
		Assert.False(controls.ShowMenu);
		Assert.True(Menu.MenuShown);
		Assert.True(TimeManager.IsPaused);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LosingFocusPausesOnlyWhilePlaying()
	{
		Load(SceneManager.Levels[0].Scene);
		// Focus lost before play begins does not pause; the same event while playing pauses and
		// opens the menu.
		Host.SendFocus(false);
		Host.Frame();
		Assert.False(TimeManager.IsPaused);
		Play();
		Host.SendFocus(false);
		Host.Frame();
		Assert.True(TimeManager.IsPaused);
		Assert.True(Menu.MenuShown);
		Assert.Empty(Host.Exceptions);
	}
}
