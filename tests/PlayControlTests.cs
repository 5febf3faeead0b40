/*
 * Tests player control in a level. The pad stick and the keys walk the player, with the Up key
 * taken from the stored binding, and the mouse or a touch pulls the player while the leash line
 * fades in. Pad and touch taps pick up an apple and put it down on the cell ahead. Slope and
 * stairs triggers turn the gravity, the added rotation, the ground state and the camera's slope
 * flag. Each test builds its objects after Play, steps frames through Host and checks positions
 * within AssertNear's tolerance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayControlTests : PlayTest
{
	static readonly Vector3 UpRight = new Vector3(1f, 0f, 0f);	// up and right on the screen: along the floor, away from the camera's side

	[Fact]
	public void PlayerWalksWithTheStickAndCarriesAnAppleToTheCellAhead()
	{
		// The rotate button has to exist when the scene is built, so it goes through AlsoBuild
		// before Play, unlike the cursor made afterwards.
		AlsoBuild(() => new GameObject("Rotate Button", typeof(RotateButton)));
		Play();
		new GameObject("Cursor", typeof(MouseCursorScript));
		Vector3 start = Player.transform.position;
		// 0.7071 on both axes is a unit diagonal, up and right on screen, which the asserts expect
		// to come out along +x in the world.
		Stick(0.7071f, 0.7071f, 0.4f);
		Vector3 moved = Player.transform.position - start;
		Assert.True(moved.x > 1f && Mathf.Abs(moved.z) < 0.05f, "moved " + moved);
		AssertNear(UpRight, Player.transform.forward);

		// 0.9 units ahead puts the apple just in front of the facing player.
		GameObject apple = Box("Apple", Player.transform.position + UpRight * 0.9f);
		Tap(Pad.Action1, 0.5f);
		Assert.Equal(PlayerState.InteractingState.PickedUpApple, PlayerState.CurrentInteractingState);
		Assert.Equal(Player.transform, apple.transform.parent);

		Vector3 facing = apple.transform.forward;
		// Single requires the rotate button to be the only IMGUI button drawn last frame.
		GUIDrawn rotate = GUI.LastFrame.Single(d => d.Kind == "Button");
		// The IMGUI y is flipped to screen y for the click.
		Click(rotate.Rect.center.x, Screen.height - rotate.Rect.center.y);
		Host.Frame();
		// One click turns the carried apple 90 degrees about the up axis.
		AssertNear(Quaternion.Euler(0f, 90f, 0f) * facing, apple.transform.forward);

		Tap(Pad.Action1, 0.7f);
		Assert.Equal(PlayerState.InteractingState.Idle, PlayerState.CurrentInteractingState);
		Assert.Null(apple.transform.parent);
		// The apple lands on the grid cell one unit ahead, snapped to whole positions with y set
		// to 0.5.
		AssertNear(Grid.GetNearestWholeGridPosition(Player.transform.position + UpRight).ReplaceY(0.5f), apple.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(null, "W D", 1f)]
	[InlineData("i", "I RightArrow", 1f)]			// a stored binding, and the arrow keys beside it
	[InlineData("no such key", "W D", 1f)]			// an unknown stored name falls back to the default
	[InlineData(null, "W S A D", 0f)]				// opposite keys cancel out
	public void KeysMoveThePlayerAsBound(string storedUp, string keys, float expectedX)
	{
		if (storedUp != null) PersistenceManager.Configuration.SetString("Up", storedUp);
		Play();
		Vector3 start = Player.transform.position;
		// Enum.Parse throws on a name that is not a KeyCode, so each keys string must hold only
		// valid names separated by single spaces.
		KeyCode[] held = keys.Split(' ').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray();
		foreach (KeyCode key in held) Input.SetKey(key, true);
		Host.RunSeconds(0.4f);
		foreach (KeyCode key in held) Input.SetKey(key, false);
		// A short run after release lets the player stop before the distance is measured.
		Host.RunSeconds(0.2f);
		Vector3 moved = Player.transform.position - start;
		// An expected x of 0 means no movement at all; otherwise the player must move more than
		// expectedX along x with little drift in z.
		Assert.True(expectedX == 0f ? moved.magnitude < 0.05f : moved.x > expectedX && Mathf.Abs(moved.z) < 0.05f, "moved " + moved);
		// A known stored name such as "i" is kept, while an unknown one reads back as "w".
		Assert.Equal(storedUp == "i" ? "i" : "w", PersistenceManager.Configuration.GetString("Up", "w"));
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false, 2f, true)]
	[InlineData(true, 2f, true)]
	[InlineData(false, 0f, false)]	// a pointer right on the player does not move it
	public void PlayerFollowsTheMouseOrTouchAndTheLeashShowsTheWay(bool touch, float ahead, bool moves)
	{
		Play();
		Vector3 start = Player.transform.position;
		PlayerLeash leash = Player.GetComponentInChildren<PlayerLeash>();
		Material line = leash.transform.Find("Model").GetComponent<Renderer>().material;
		Vector2 pointer = Camera.main.WorldToScreenPoint(start + UpRight * ahead + Vector3.down * 0.5f);	// on the ground
		// A touch begins with Began and then stays Stationary; the mouse only needs its button
		// held at the pointer.
		if (touch)
		{
			Input.SetTouches(new Touch(0, pointer, TouchPhase.Began));
			Host.Frame();
			Input.SetTouches(new Touch(0, pointer, TouchPhase.Stationary));
		}
		else
		{
			Input.SetMousePosition(pointer);
			Input.SetMouseButton(0, true);
		}
		Host.RunSeconds(0.3f);
		Vector3 moved = Player.transform.position - start;
		// Moving means more than 0.3 along x in 0.3 seconds; with ahead at 0 the pointer lies
		// under the player, and neither the player nor the leash responds.
		Assert.Equal(moves, moved.x > 0.3f && Mathf.Abs(moved.z) < 0.1f);
		// A leash line alpha above 0.9 means the line is shown while the player follows.
		Assert.Equal(moves, line.color.a > 0.9f);

		if (touch) Input.SetTouches(new Touch(0, pointer, TouchPhase.Ended));
		Host.Frame();
		Input.SetTouches();
		Input.SetMouseButton(0, false);
		Host.RunSeconds(1f);
		// One second after release the leash line has faded out completely.
		Assert.Equal(0f, line.color.a, 2);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData("free", true)]
	[InlineData("blocked", false)]	// another object on the cell ahead
	[InlineData("edge", false)]		// no floor under the cell ahead
	public void ATapPicksUpTheAppleAheadAndAnotherPutsItDownOnAFreeCell(string cell, bool dropped)
	{
		Play();
		// The edge case turns the player to face back instead of toward +x.
		Vector3 ahead = cell == "edge" ? Vector3.back : UpRight;
		Player.transform.rotation = Quaternion.LookRotation(ahead);
		GameObject apple = Box("Apple", Player.transform.position + ahead * 0.9f);
		Touch(apple.transform.position);
		Host.RunSeconds(0.5f);
		Assert.Equal(PlayerState.InteractingState.PickedUpApple, PlayerState.CurrentInteractingState);

		Vector3 target = Grid.GetNearestWholeGridPosition(Player.transform.position + ahead).ReplaceY(0.5f);
		// The blocker is centred 0.1 below the target cell, overlapping it.
		if (cell == "blocked") Box("SolidObject", target + Vector3.down * 0.1f);
		Host.Frame();
		Touch(apple.transform.position);
		Host.RunSeconds(0.7f);
		// A failed drop leaves the apple parented to the player and the state at PickedUpApple.
		Assert.Equal(dropped, apple.transform.parent == null);
		Assert.Equal(dropped ? PlayerState.InteractingState.Idle : PlayerState.InteractingState.PickedUpApple, PlayerState.CurrentInteractingState);
		if (dropped) AssertNear(target, apple.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false, 0.5f)]	// the middle of a slope
	[InlineData(true, 1f)]		// the top of stairs that end on the wall ahead
	[InlineData(true, 0f)]		// their bottom
	public void GravityTurnsOnSlopesAndStairsAndStaysAsTheyAreLeft(bool stairs, float along)
	{
		Play();
		GameObject changer = new GameObject(stairs ? "Stairs" : "Slope", typeof(BoxCollider));
		changer.tag = changer.name;
		BoxCollider trigger = changer.GetComponent<BoxCollider>();
		trigger.isTrigger = true;
		// A trigger 1 wide, 3 high and 4 deep, centred one unit forward and half a unit up from
		// the changer's origin.
		trigger.center = new Vector3(0f, 0.5f, 1f);
		trigger.size = new Vector3(1f, 3f, 4f);
		Vector3 gravity, start, end;
		Quaternion rotation;
		if (stairs)
		{
			changer.transform.rotation = Quaternion.LookRotation(Vector3.right);
			StairsGravity flight = changer.AddComponent<StairsGravity>();
			flight.turnAngle = -90f;
			// The stairs information gives the start and end points plus the gravity and rotation
			// on both sides; at the top (along 1) the To values apply, otherwise the From values.
			StairsInformation info = flight.GetStairsInformation(0.5f);
			start = info.StartPosition; end = info.EndPosition;
			gravity = along == 1f ? info.ToGravity : info.FromGravity;
			rotation = along == 1f ? info.ToRotation : info.FromRotation;
		}
		else
		{
			changer.transform.rotation = Quaternion.Euler(-30f, 90f, 0f);
			SlopeInformation info = changer.AddComponent<SlopeGravity>().GetSlopeInformation(0.5f);
			start = info.StartPosition; end = info.EndPosition;
			gravity = info.Gravity;
			rotation = info.Rotation;
		}
		// Moves the changer so that the point at fraction along between start and end lands on the
		// player: 0 is the start, 1 the end, 0.5 the middle.
		changer.transform.position += Player.transform.position - Vector3.Lerp(start, end, along);
		Host.Run(3);
		PlayerGravityHandler handler = Player.GetComponent<PlayerGravityHandler>();
		PlayerRaycastMovement movement = Player.GetComponent<PlayerRaycastMovement>();
		AssertNear(gravity, handler.gravityDirection);
		Assert.True(Quaternion.Angle(rotation, movement.AddedRotation) < 2f);
		Assert.Equal(stairs ? GroundState.Stairs : GroundState.Slope, movement.GroundState);
		Assert.True(Camera.main.GetComponent<CameraScript>().YPlusSlopeUnlocked);

		// Lifting the changer 20 units takes the player out of the trigger.
		changer.transform.position += Vector3.up * 20f;
		Host.Run(3);
		// Stairs keep the gravity the player had on leaving them, while a slope resets it to down.
		AssertNear(stairs ? gravity : Vector3.down, handler.gravityDirection);
		Assert.Equal(GroundState.Floor, movement.GroundState);
		// The slope flag stays on only after stairs that turned gravity away from down.
		Assert.Equal(gravity != Vector3.down && stairs, Camera.main.GetComponent<CameraScript>().YPlusSlopeUnlocked);
		Assert.Empty(Host.Exceptions);
	}
}
