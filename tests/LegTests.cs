/*
 * Plays short scenes in the stub host and checks gameplay scripts: a leg lifted by a mouse drag
 * that stomps on a fast release, a climber's reservation, grab, climb, wait and release, a
 * building that traps nearby innocents, and a goblin that makes its own home base. Each test adds
 * its objects in edit mode and calls Play. It then steps frames with a fixed delta and sets the
 * static Input between frames, so each assert sees the state after a known number of updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Build;

public class LegTests : SceneTest
{
	[Fact]
	public void LegLiftsOnADragAndStompsOnAFastRelease()
	{
		Camera camera = Add<Camera>("Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		// The two rects split the viewport into a left half and a right half, one for each leg.
		LegUpDownManager left = Leg("Left", -3, new Rect(0, 0, 0.5f, 1), camera);
		LegUpDownManager right = Leg("Right", 3, new Rect(0.5f, 0, 0.5f, 1), camera);
		left.otherLegManager = right;
		right.otherLegManager = left;
		Play();
		Frames(1, 0.1f);

		// The asserts that follow are on the right leg, so a press at x 600 is expected to fall in
		// its half.
		Input.mousePosition = new Vector3(600, 150, 0);
		Input.SetMouseButton(0, true);
		Frames(1, 0.1f);
		Assert.False(right.axialBlackHole.enabled);
		// The lift begins only after a collision message: the axial hole turns on and gravity
		// turns off.
		right.gameObject.SendMessage("OnCollisionEnter");
		Frames(1, 0.1f);
		Assert.True(right.axialBlackHole.enabled);
		Assert.False(right.gravityForce.enabled);
		Vector3 start = right.legRigidBody.position;
		Input.mousePosition = new Vector3(600, 300, 0);
		Frames(1, 0.1f);
		Vector3 target = right.saveAxialTargetPointToThisTransform.position;
		// Vectors are compared by their F2 strings, so a match to two decimals passes. Moving the
		// pointer 150 pixels up is expected to raise the target 2.5 units.
		Assert.Equal((start + new Vector3(0, 2.5f, 0)).ToString(), target.ToString());
		Frames(20, 0.1f);
		Assert.Equal(target.ToString(), right.legRigidBody.position.ToString());
		Input.mousePosition = new Vector3(100, 300, 0);
		Frames(1, 0.1f);
		Assert.Equal(0, right.saveAxialTargetPointToThisTransform.position.x, 3);

		// A drop from y 300 to 0 within one 0.1 s frame, followed by release, is expected to
		// trigger the stomp.
		Input.mousePosition = new Vector3(100, 0, 0);
		Frames(1, 0.1f);
		Input.SetMouseButton(0, false);
		Frames(1, 0.1f);
		Assert.True(right.stompForce.enabled);
		Assert.True(right.gravityForce.enabled);
		Assert.False(right.axialBlackHole.enabled);
		Assert.False(left.axialBlackHole.enabled);
		// A collision during the stomp ends it at once, with no further frame.
		right.gameObject.SendMessage("OnCollisionEnter");
		Assert.False(right.stompForce.enabled);
	}

	[Fact]
	public void ClimberGrabsClimbsWaitsFollowsAndLetsGo()
	{
		LegChunk lower = Add<LegChunk>("Lower");
		Entity lowerEntity = lower.gameObject.AddComponent<Entity>();
		LegChunk upper = Add<LegChunk>("Upper");
		upper.transform.position = new Vector3(0, 2, 0);
		lower.nextChunk = upper;
		Climber climber = Add<Climber>("Climber");
		climber.characterController = climber.gameObject.AddComponent<CharacterController>();
		climber.transform.position = new Vector3(0.5f, 0.5f, 0);
		ChunkIsAvailable available = Add<ChunkIsAvailable>("Available");
		Dictionary<string, Entity> actors = new Dictionary<string, Entity> { { "legchunk", lowerEntity } };
		Play();
		Frames(1);

		Assert.Contains("has no reservation", Assert.Throws<Exception>(() => climber.GrabHold(lower)).Message);
		climber.hasReservationOn = upper;
		Assert.Contains("has reservation for Upper but is trying to grab Lower", Assert.Throws<Exception>(() => climber.GrabHold(lower)).Message);
		climber.hasReservationOn = lower;
		climber.GrabHold(lower);
		Assert.False(available.Evaluate(actors));
		Assert.Equal(Climber.ClimberState.JustGrabbedHold, climber.climberState);

		climber.ClimbToCentre();
		// RunUntil gives up after 1000 frames and then fails; positions are compared to two
		// decimals.
		RunUntil(() => climber.transform.position.ToString() == lower.transform.position.ToString());
		climber.ClimbTowardNext();
		Frames(3, 0.1f);
		Assert.InRange(climber.transform.position.y, 0.1f, 1.9f);
		climber.Wait();
		Vector3 held = climber.transform.position;
		Frames(2);
		// This compares exactly, field by field, since Vector3 here has no Equals of its own.
		Assert.Equal(held, climber.transform.position);
		// Moving the held chunk by one unit is expected to carry the climber by the same offset
		// within one frame.
		lower.transform.position = new Vector3(1, 0, 0);
		Frames(1);
		Assert.Equal((held + new Vector3(1, 0, 0)).ToString(), climber.transform.position.ToString());

		climber.LetGoChunk();
		Assert.True(available.Evaluate(actors));
		Assert.Equal(Climber.ClimberState.NotClimbing, climber.climberState);
	}

	[Fact]
	public void BuildingTrapsInnocentsNearItAndFreesThemWhenItsGroupIsOff()
	{
		FrozenGroup group = Add<FrozenGroup>("Group");
		Building building = Add<Building>("Building");
		building.frozenGroup = group;
		building.transform.position = new Vector3(10, 0, 0);
		Innocent near = Add<Innocent>("Near");
		// Near is about 5.2 units away in 3D but only √2 ≈ 1.41 across the ground, and far is 2.5
		// across. The asserts expect near to be trapped and far not, so the 2-unit radius is
		// expected to count horizontal distance only.
		near.transform.position = new Vector3(11, 5, 1);
		Innocent far = Add<Innocent>("Far");
		far.transform.position = new Vector3(12.5f, 0, 0);
		Play();
		Frames(1);

		Assert.Same(building, near.trappedInBuilding);
		Assert.Null(far.trappedInBuilding);
		Assert.Equal(new[] { near }, building.captives);
		Assert.Equal(new[] { (new Color(1, 0.8f, 0.1f, 1), building.transform.position, 2f) }, Gizmos.WireSpheres);
		for (int i = 0; i < 20; i++)
		{
			Vector3 point = building.RandomWalkPoint() - building.transform.position;
			Assert.True(point.y == 0 && point.magnitude <= building.radius);
		}
		// Switching the group off is expected to free every captive and disable the building
		// within one frame.
		group.enabled = false;
		Frames(1);
		Assert.Null(near.trappedInBuilding);
		Assert.Empty(building.captives);
		Assert.False(building.enabled);
	}

	[Fact]
	public void GoblinWithoutHomeBaseMakesOneWhereItStands()
	{
		Goblin goblin = Add<Goblin>("Goblin");
		goblin.transform.position = new Vector3(1, 2, 3);
		Play();
		Frames(1);

		Assert.Equal("Automatically Generated Home Base", goblin.homeBase.name);
		Assert.Equal(goblin.transform.position, goblin.homeBase.position);
	}
}
