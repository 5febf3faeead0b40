/*
 * Checks the play camera in a loaded level. It tests that the camera follows the player at its
 * offset, and that wheel, pinch, pad trigger and PageUp zoom stretch past the elastic limits while
 * held and spring back once released. It also checks that the background and vignette scale with
 * the zoom, and that the camera rises with the player only when a slope has unlocked it.
 */
using UnityEngine;
using Xunit;

public class PlayCameraTests : PlayTest
{
	const float IntroZoom = 3.682635f;	// where the intro flight leaves the zoom

	[Fact]
	public void CameraFollowsThePlayerAndTheWheelZoomSnapsBackToTheLimit()
	{
		Play();
		Transform camera = Camera.main.transform;
		Transform background = camera.Find("Background");
		// The vignette object is made by the test and parented to the camera so that
		// VignettingScale can be measured against the screen aspect.
		Transform vignette = new GameObject("Vignetting", typeof(VignettingScale)).transform;
		vignette.SetParent(camera, false);
		// Background scale per unit of orthographic size, taken before zooming, so the later check
		// shows the background scaling with the size.
		float backgroundPerSize = background.localScale.x / Camera.main.orthographicSize;

		Stick(0.7071f, 0.7071f, 0.4f);
		Host.RunSeconds(0.5f);
		// After a diagonal push and half a second to settle, the camera sits at the player
		// position plus its positionOffset.
		AssertNear(Player.transform.position + camera.GetComponent<CameraScript>().positionOffset, camera.position);

		Input.SetAxis("Mouse ScrollWheel", -1f);
		Host.Run(5);
		Assert.Equal(12f, Camera.main.orthographicSize, 3);	// the wheel goes as far as the outer limit
		Input.SetAxis("Mouse ScrollWheel", 0f);
		Host.RunSeconds(1f);
		Assert.Equal(9f, Camera.main.orthographicSize, 3);	// and springs back to the elastic one
		Assert.Equal(backgroundPerSize, background.localScale.x / 9f, 3);
		AssertNear(new Vector3(19.8f * Screen.width / Screen.height, 19.8f, 1f), vignette.localScale);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData("wheel", IntroZoom - 1f, IntroZoom - 1f)]	// inside the elastic limits it stays
	[InlineData("pinch", IntroZoom / 4f, 2f)]				// fingers spread to four times their distance
	[InlineData("pad", 12f, 9f)]							// the left trigger zooms out
	[InlineData("PageUp", 12f, 9f)]
	public void ZoomSpringsBackInsideTheElasticLimits(string input, float held, float settled)
	{
		Play();
		Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
		switch (input)
		{
			case "wheel": Input.SetAxis("Mouse ScrollWheel", 0.5f); Host.Frame(); Input.SetAxis("Mouse ScrollWheel", 0f); break;
			case "pinch":
				// Two fingers 100 pixels apart spread to 400 apart, four times the distance, so
				// the held zoom is IntroZoom divided by four.
				Input.SetTouches(new Touch(0, middle - Vector2.right * 50f, TouchPhase.Began), new Touch(1, middle + Vector2.right * 50f, TouchPhase.Began));
				Host.Frame();
				Input.SetTouches(new Touch(0, middle - Vector2.right * 200f, TouchPhase.Moved), new Touch(1, middle + Vector2.right * 200f, TouchPhase.Moved));
				Host.RunSeconds(0.5f);
				break;
			case "pad": Pad.LeftTrigger.SetValue(1f); Host.RunSeconds(2f); break;
			case "PageUp": Input.SetKey(KeyCode.PageUp, true); Host.RunSeconds(2f); break;
		}
		Assert.Equal(held, Camera.main.orthographicSize, 2);
		// Every input is released whichever case set it, so one cleanup serves all four cases.
		Input.SetTouches();
		Pad.LeftTrigger.SetValue(0f);
		Input.SetKey(KeyCode.PageUp, false);
		Host.RunSeconds(1f);
		Assert.Equal(settled, Camera.main.orthographicSize, 2);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false, 0f)]
	[InlineData(true, 2f)]
	public void CameraRisesWithThePlayerOnlyWhenASlopeUnlocksIt(bool slope, float rise)
	{
		Play();
		Transform camera = Camera.main.transform;
		float y = camera.position.y;
		// The player is lifted two units and a pillar collider is put under it; the camera's y
		// then follows the rise of 2 only when the slope flag is set.
		Player.transform.position += Vector3.up * 2f;
		GameObject pillar = new GameObject("Pillar", typeof(BoxCollider));
		pillar.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		pillar.transform.position = Player.transform.position.ReplaceY(1f);
		camera.GetComponent<CameraScript>().YPlusSlopeUnlocked = slope;
		Host.RunSeconds(1f);
		Assert.Equal(y + rise, camera.position.y, 2);
		Assert.Empty(Host.Exceptions);
	}
}
