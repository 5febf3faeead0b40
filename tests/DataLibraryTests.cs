using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataLibraryTests : GameTest
{
	// Camera moves, zoom snaps and fades end exactly where they were headed, on every curve, also when
	// the progress runs past the end.
	[Fact]
	public void EveryInterpolationStartsAtFromAndEndsAtTo()
	{
		Vector3 from = new Vector3(1f, 2f, 3f), to = new Vector3(-4f, 6f, 10f);
		foreach (Interpolation curve in Enum.GetValues(typeof(Interpolation)))
		{
			Assert.True(Vector3.Distance(from, Interpolate.Get(from, to, 0f, curve)) < 0.01f, curve + " at 0");
			Assert.True(Vector3.Distance(to, Interpolate.Get(from, to, 1f, curve)) < 0.01f, curve + " at 1");
			Assert.Equal(1f, Interpolate.Get(1.5f, curve), 3);
		}
	}

	// Gravity and the grid snap a direction to the closest of the given ones.
	[Fact]
	public void ADirectionSnapsToTheClosestGivenDirection()
	{
		Assert.Equal(Vector3.down, new Vector3(0.3f, -0.9f, 0.1f).ToClosestDirection(Vector3.down, Vector3.right, Vector3.forward));
		Assert.Equal(Vector3.left, new Vector3(-0.9f, 0.1f, 0.2f).ToClosestWorldDirection());
		Assert.Equal(Vector3.back, new Vector3(1f, 1f, 0f).Right());	// level, at a right angle to the direction
		Assert.Equal(new Vector3(-1f, 1f, 0f), new Vector3(1f, 1f, 0f).Up());
	}

	// A tag added to an object is one the engine knows, so the object is found by it.
	[Fact]
	public void AnAddedTagIsTheObjectsTag()
	{
		GameObject fish = new GameObject("Fish");
		fish.AddTag("Fish");
		Assert.Same(fish, GameObject.FindWithTag("Fish"));
		Assert.True(fish.HasTag("fish"));
	}

	// Any enumerator can be walked as an enumerable, also one that cannot be reset.
	[Fact]
	public void AnEnumeratorThatCannotBeResetIsWalked()
	{
		Assert.Equal(new[] { 2, 4 }, Extensions.GetEnumerable(new List<int> { 1, 2 }.Select(i => i * 2).GetEnumerator()));
	}

	// The sleepwalker turns by finding its direction among the four.
	[Fact]
	public void ArrayIndexOfFindsAValueOrAMatch()
	{
		Vector3[] directions = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
		Assert.Equal(3, ArrayExtensions.IndexOf(directions, Vector3.left));
		Assert.Equal(-1, ArrayExtensions.IndexOf(directions, Vector3.up));
		Assert.Equal(2, directions.IndexOf(d => d.z < 0f));
	}
}
