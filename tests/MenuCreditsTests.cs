/*
 * Checks the credits scene: it plays until the player has despawned and the outro has put
 * directional light 1 out, a finger held in the centre keeps the end-scene player still, and
 * Escape returns to the main menu.
 */
using UnityEngine;
using Xunit;

public class MenuCreditsTests : MenuTest
{
	[Fact]
	public void TheEndScenePlaysUntilThePlayerLiesInBedAndTheLightsAreOut()
	{
		Load(SceneManager.CREDITS_SCENE);
		Host.RunSeconds(10f);
		Assert.True(Object.FindObjectOfType<EndScenePlayerDespawnController>().playerDespawned);
		Assert.Equal(WorldState.State.Outro, WorldState.CurrentState);
		Assert.Equal(0f, GameObject.Find("Directional light 1").GetComponent<Light>().intensity);
		Host.RunSeconds(5f);
		Assert.InRange(GameObject.Find("Sleepwalker").transform.position.x, 4f, 5.5f);	// she stays in her bed

		Press(KeyCode.Escape);	// the credits are left once they have played
		Assert.Equal(SceneManager.MENU_SCENE, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EscapeInTheCreditsReturnsToTheMainMenu()
	{
		Load(SceneManager.CREDITS_SCENE);
		Host.RunSeconds(2f);
		Input.SetTouches(new Touch(0, new Vector2(640f, 370f), TouchPhase.Stationary));	// a finger held in the blocked centre
		Host.RunSeconds(0.5f);
		Assert.False(Object.FindObjectOfType<EndScenePlayerMovement>().IsMoving);
		// Touches are cleared before Escape, so the held finger does not carry into the key press
		// frames.
		Input.SetTouches();
		Press(KeyCode.Escape);
		Assert.Equal(SceneManager.MENU_SCENE, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
