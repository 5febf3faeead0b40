// The rules the sleepwalker's walk rests on (EndSceneEntityMovement with the level objects), each object
// put in her path (she starts at x = 0, z = 0 walking toward +x) the way a level holds it.
using UnityEngine;
using Xunit;

public class DangerWalkTests : DangerLevelTest
{
	static bool Walking(Vector3 direction)
	{
		return Movement.state.CurrentState == EntityMovementStates.State.Walking && Movement.MoveDirection == direction;
	}

	[Fact]
	public void SheTurnsRightAtASolidObjectAndWhereAGlovePoints()
	{
		// The wall turns her right, in the cell before it; the glove turns her left, in its own cell.
		LoadLevel(false, () =>
		{
			Wall(2f, 0f);
			GameObject glove = Cell("Glove", 1f, -1f);
			glove.transform.rotation = Quaternion.LookRotation(Vector3.left);
			glove.AddComponent<GloveDirectionChanger>();
		});
		SleepwalkerFootprints footprints = Sleepwalker.GetComponent<SleepwalkerFootprints>();
		Assert.True(RunUntil(() => Walking(Vector3.back)));
		AssertAt(1f, 0f);
		// The floor ends a cell and a half ahead, but the glove turns her first: no danger.
		Host.Run(5);
		Assert.False(footprints.InDanger);
		Assert.True(RunUntil(() => Walking(Vector3.left)));
		Host.Run(10);
		Assert.Equal(-1f, Sleepwalker.transform.position.z, 2);
		Assert.True(Sleepwalker.transform.position.x < 1f);
		Assert.True(footprints.InDanger);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AFanBlowsHerAlongItsWindThenSheWalksOn()
	{
		// The fan stands in (2, -1) blowing toward +z; its wind covers the two cells in front of it.
		LoadLevel(false, () =>
		{
			GameObject fan = new GameObject("Fan");
			fan.transform.position = new Vector3(2f, 0f, -1f);
			fan.transform.rotation = Quaternion.LookRotation(Vector3.forward);
			fan.AddComponent<FanBlower>().length = 2;
			GameObject wind = new GameObject("Wind");
			wind.tag = "FanBlower";
			wind.transform.SetParent(fan.transform, false);
			BoxCollider trigger = wind.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.center = new Vector3(0f, 0.5f, 1.5f);
			trigger.size = new Vector3(1f, 1f, 2f);
		});
		Assert.True(RunUntil(() => Movement.state.CurrentState == EntityMovementStates.State.BeingBlown));
		AssertAt(2f, 0f);
		Assert.True(RunUntil(() => Walking(Vector3.right)));
		AssertAt(2f, 1f);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ATrampolineLandingKillsHerUnlessAPillowLiesThere(bool pillow)
	{
		LoadLevel(false, () =>
		{
			GameObject trampoline = Cell("Trampoline", 1f, 0f, "Trampoline");
			trampoline.transform.rotation = Quaternion.LookRotation(Vector3.right);
			trampoline.AddComponent<Trampoline>().jumpLength = 2f;
			if (pillow)
				Cell("Pillow", 3f, 0f);
		});
		Assert.True(RunUntil(() => Movement.state.CurrentState == EntityMovementStates.State.Jumping));
		Assert.True(RunUntil(() => Movement.state.CurrentState != EntityMovementStates.State.Jumping));
		AssertAt(3f, 0f);
		Host.Frame();
		Assert.Equal(pillow, SleepwalkerState.CurrentState != SleepwalkerState.State.Dead);
		Assert.Equal(pillow ? WorldState.State.Playing : WorldState.State.Losing, WorldState.CurrentState);
		Assert.Empty(Host.Exceptions);
	}

	static GameObject Portal(Vector3 position, Vector3 forward)
	{
		// PortalScript sits two levels down; the root holds the portal's camera and entry collider.
		GameObject root = new GameObject("Portal Pair Part");
		root.transform.position = position;
		root.transform.rotation = Quaternion.LookRotation(forward);
		new GameObject("Camera", typeof(Camera)).transform.SetParent(root.transform, false);
		GameObject colliders = new GameObject("Colliders");
		colliders.transform.SetParent(root.transform, false);
		GameObject entry = new GameObject("Entry", typeof(MeshCollider));
		entry.tag = "PortalEntry";
		entry.transform.SetParent(colliders.transform, false);
		GameObject frame = new GameObject("Frame");
		frame.transform.SetParent(root.transform, false);
		GameObject portal = new GameObject("Portal", typeof(Renderer));
		portal.transform.SetParent(frame.transform, false);
		portal.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		portal.renderer.material = new Material(Shader.Find("Diffuse"));
		BoxCollider trigger = portal.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(1f, 1f, 0.2f);
		portal.AddComponent<PortalScript>();
		return root;
	}

	[Fact]
	public void SheWalksIntoAPortalAndOutOfTheLinkedOne()
	{
		LoadLevel(false, () =>
		{
			GameObject a = Portal(new Vector3(2f, 0f, 0f), Vector3.right), b = Portal(new Vector3(1f, 0f, 1f), Vector3.left);
			a.GetComponentInChildren<PortalScript>().linkedPortal = b;
			b.GetComponentInChildren<PortalScript>().linkedPortal = a;
			Portal(new Vector3(-3f, 0f, 3f), Vector3.right);	// one with no link
		});
		Assert.True(RunUntil(() => Movement.MoveDirection == Vector3.left));
		AssertAt(1f, 1f);
		Host.Run(30);
		Assert.True(Walking(Vector3.left));
		Assert.True(Sleepwalker.transform.position.x < 0.6f);
		Assert.Empty(Host.Exceptions);
	}
}
