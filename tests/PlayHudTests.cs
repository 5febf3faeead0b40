/*
 * Tests the in-level HUD. The fast-forward button, driven by its EventTrigger or the F key, swaps
 * the ImageSwapper sprite and speeds up time while holding the player still. It waits until the
 * intro is over and leaves a pause in place. The button flashes while its tutorial is active, and
 * FPSManager's averages are checked to count frames rather than game time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayHudTests : PlayTest
{
	static Sprite Shown(ImageSwapper swapper) { return swapper.GetComponent<Image>().sprite; }

	[Fact]
	public void HoldingFastForwardSpeedsTheLevelUpAndHoldsThePlayer()
	{
		Play();
		ImageSwapper button = Object.FindObjectOfType<ImageSwapper>();
		Host.RunSeconds(0.5f);
		EventTrigger hold = GameObject.Find("FastForward").GetComponent<EventTrigger>();
		// Pointer down on the FastForward trigger starts fast forward; the stick is pushed as
		// well, to check that the player is held.
		hold.OnPointerDown(new BaseEventData());
		Pad.Direction.SetValue(0.7071f, 0.7071f);
		Host.Frame();
		Assert.Same(button.images[1], Shown(button));
		Vector3 start = Player.transform.position;
		float time = Time.time;
		Host.RunSeconds(0.5f);
		// Half a second of frames advances game time by 1.5, so fast forward runs at three times
		// normal speed.
		Assert.Equal(1.5f, Time.time - time, 2);
		AssertNear(start, Player.transform.position);

		hold.OnPointerUp(new BaseEventData());
		Pad.Direction.SetValue(0f, 0f);
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Same(button.images[0], Shown(button));
		Press(KeyCode.Escape);
		Host.RunSeconds(0.5f);	// paused frames are not measured
		// The average frame rate stays near 60 although game time ran three times faster.
		Assert.InRange(FPSManager.GetAverageFPS(), 57f, 63f);
		Assert.InRange(FPSManager.GetAverageFastforwardFPS(), 57f, 63f);	// frames, not game time
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FastForwardWaitsForPlayAndDoesNotEndAPause()
	{
		Load(SceneManager.Levels[0].Scene);
		Input.SetKey(KeyCode.F, true);
		Host.Run(3);
		Assert.Equal(1f, Time.timeScale);	// the intro
		Input.SetKey(KeyCode.F, false);
		Play();
		Press(KeyCode.Escape);
		Input.SetKey(KeyCode.F, true);
		Host.Run(3);
		Assert.True(TimeManager.IsPaused);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FastForwardButtonFlashesWhileItsTutorialIsShown()
	{
		GameObject hint = null;
		AlsoBuild(() =>
		{
			new GameObject("FastForward").transform.SetParent(GameObject.Find("Main Camera").transform, false);
			GameObject tutorial = new GameObject("Tutorial_FastForward", typeof(Tutorial));
			// The tutorial is active from the start, so the button flashes once play begins.
			tutorial.GetComponent<Tutorial>().isActive = true;
			hint = new GameObject("Hint");
			hint.transform.SetParent(tutorial.transform, false);
		});
		Play();
		ImageSwapper button = Object.FindObjectOfType<ImageSwapper>();
		Sprite first = Shown(button);
		Host.RunSeconds(1f);
		// Within a second the shown sprite differs from the first one, so the button is flashing.
		Assert.NotSame(first, Shown(button));
		Assert.True(hint.activeSelf);

		Object.FindObjectOfType<Tutorial>().isActive = false;
		Host.Frame();
		// Four checks half a second apart each find the normal sprite, so the flashing stopped
		// once the tutorial went inactive.
		for (int i = 0; i < 4; i++)
		{
			Host.RunSeconds(0.5f);
			Assert.Same(button.images[0], Shown(button));
		}
		Assert.False(hint.activeSelf);
		Assert.Empty(Host.Exceptions);
	}
}
