/*
 * Drives a beat-and-performance story system through scene tests. Each test builds entities, beats
 * and performance chains with the statically imported Build helpers, usually calls MakeLump and
 * Play, then steps frames and asserts on actors, record values and heap or performance counts.
 * RecordsLibrary globals, Lump counters and the Entity registries are read through static members,
 * so each test uses its own record paths. Order matters: actors and beats are set up before
 * MakeLump and Play, and effects are only expected after Frames advances the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

public class StoryTests : SceneTest
{
	/// <summary>
	/// The delay of 1 keeps the record at its seeded 1 through three frames. The change to 5 lands
	/// on the fourth frame, and the chain counts as completed one frame later. With repeat set, the
	/// test still expects one beat in the heap afterwards, and the next performance's Actors still
	/// holds hero as "me".
	/// </summary>
	[Fact]
	public void LumpPlaysItsOpeningBeat()
	{
		Entity hero = Actor("hero");
		Beat beat = NewBeat("Opening", null, "me", "hero");
		beat.repeat = true;
		Delay delay = Perf<Delay>(beat);
		delay.TimeDelay = 1;
		ChangeIntRecordTo change = Perf<ChangeIntRecordTo>(delay);
		change.Record = "opening/scene";
		change.NewValue = 5;
		RecordsLibrary.GlobalSet("opening/scene", 1);
		MakeLump(beat);
		Play();

		Frames(3);
		Assert.Equal(1, RecordsLibrary.GlobalValueOfInt("opening/scene"));
		Frames(1);
		Assert.Equal(5, RecordsLibrary.GlobalValueOfInt("opening/scene"));
		Assert.False(beat.Next[0].Completed);
		Frames(1);
		Assert.True(beat.Next[0].Completed);
		Assert.Same(hero, beat.Next[0].Actors["me"]);
		Assert.Equal(1, Lump.NumberOfBeatsInHeap);
	}

	/// <summary>
	/// Roles are cast in order. Patrol's leader comes from its owner, boss, and follower takes the
	/// first guard not already cast, so first rather than boss. Watch then finds boss and first
	/// busy with patrol's ten-second delay, which leaves second as its watcher.
	/// </summary>
	[Fact]
	public void CastingTakesOwnerAndTagsButNoActorTwiceOrBusy()
	{
		Entity boss = Actor("boss", "guard");
		Entity first = Actor("first", "guard");
		Entity second = Actor("second", "guard");
		Beat patrol = NewBeat("Patrol", boss, "leader", "owner", "follower", "#guard");
		Perf<Delay>(patrol).TimeDelay = 10;
		Beat watch = NewBeat("Watch", second, "watcher", "#guard");
		Perf<Delay>(watch).TimeDelay = 10;
		MakeLump();
		Play();

		Frames(1);
		Assert.Same(boss, patrol.Actors["leader"]);
		Assert.Same(first, patrol.Actors["follower"]);
		Assert.Same(second, watch.Actors["watcher"]);
	}

	/// <summary>
	/// Adding a role after the casting list is built leaves roles and entities unequal in number.
	/// The test expects this to throw on the first frame.
	/// </summary>
	[Fact]
	public void BeatWithMoreRolesThanEntitiesThrowsAtEngage()
	{
		Actor("hero");
		Beat beat = NewBeat("Lopsided", null, "me", "hero");
		beat.actingRoles.Add("extra");
		MakeLump(beat);
		Play();

		Assert.Contains("The number of acting entities is not equal", Assert.Throws<Exception>(() => Frames(1)).Message);
	}

	/// <summary>
	/// A leading # asks for a tag, and the expected message names the tag without the #.
	/// </summary>
	[Fact]
	public void CastingByMissingTagThrows()
	{
		MakeLump(NewBeat("Untagged", null, "me", "#nobody"));
		Play();

		Assert.Equal("Tag is not found: nobody", Assert.Throws<Exception>(() => Frames(1)).Message);
	}

	/// <summary>
	/// Inner hangs under outer's first delay, so it is expected to find outer as its owning beat
	/// and to inherit hero as "me". The frame trace shows outer's next step completing one frame
	/// after inner's, so an owner waits for the beats nested in it.
	/// </summary>
	[Fact]
	public void NestedBeatTakesItsOwnersActorAndOwnerCompletesAfterIt()
	{
		Entity hero = Actor("hero");
		Beat outer = NewBeat("Outer", null, "me", "hero");
		Delay first = Perf<Delay>(outer);
		first.TimeDelay = 0.25f;
		Beat inner = NewBeat("Inner", first, "me", "hero");
		Perf<Delay>(inner).TimeDelay = 0.5f;
		MakeLump(outer);
		Play();

		Frames(3);
		Assert.Same(outer, inner.owningBeat);
		Assert.Same(hero, inner.Actors["me"]);
		Assert.False(outer.Next[0].Completed);
		Frames(1);
		Assert.True(inner.Next[0].Completed);
		Assert.False(outer.Next[0].Completed);
		Frames(1);
		Assert.True(outer.Next[0].Completed);
	}

	/// <summary>
	/// A bare Condition with Not set evaluates true (see ConditionsEvaluate), so the third child is
	/// dismissed and destroyed on the first frame. Unity's overloaded == makes the destroyed
	/// component compare equal to null. The waiting child never engages and keeps null Actors, the
	/// collection takes hero as "me" from the ready child, and the collection completes on the next
	/// frame.
	/// </summary>
	[Fact]
	public void CollectionEngagesFirstReadyChildAndRemovesDismissedOnes()
	{
		Entity hero = Actor("hero");
		BeatCollection collection = Add<BeatCollection>("Collection");
		Beat waiting = NewBeat("1. Waiting", collection, "me", "hero");
		Never(waiting);
		Beat ready = NewBeat("2. Ready", collection, "me", "hero");
		Beat dismissed = NewBeat("3. Dismissed", collection);
		dismissed.dismissCondition = Add<Condition>("Always", dismissed);
		dismissed.dismissCondition.Not = true;
		MakeLump(collection);
		Play();

		Frames(1);
		Assert.True(dismissed == null);
		Assert.Equal(new BeatRoot[] { waiting, ready }, collection.Beats);
		Assert.Null(waiting.Actors);
		Assert.Same(hero, collection.Actors["me"]);
		Frames(1);
		Assert.True(collection.Completed);
	}

	/// <summary>
	/// The record is unset for the first two frames, so the beat stays heaped. Setting it true
	/// removes the beat within one frame and leaves its Actors null.
	/// </summary>
	[Fact]
	public void WaitingBeatIsDismissedWhenItsConditionHolds()
	{
		Beat beat = NewBeat("Waiting", null);
		Never(beat);
		RecordBool dismiss = Add<RecordBool>("Dismiss", beat);
		dismiss.RecordName = "dismissal/dismiss";
		beat.dismissCondition = dismiss;
		MakeLump(beat);
		Play();

		Frames(2);
		Assert.Equal(1, Lump.NumberOfBeatsInHeap);
		RecordsLibrary.GlobalSet("dismissal/dismiss", true);
		Frames(1);
		Assert.Equal(0, Lump.NumberOfBeatsInHeap);
		Assert.Null(beat.Actors);
	}

	/// <summary>
	/// Evaluates conditions directly rather than through beats, after one frame so that the lump is
	/// up.
	/// </summary>
	[Fact]
	public void ConditionsEvaluate()
	{
		MakeLump();
		Entity chunkActor = Actor("chunk");
		LegChunk chunk = chunkActor.gameObject.AddComponent<LegChunk>();
		GameObject doomed = new GameObject("Doomed");
		Play();
		Frames(1);
		Dictionary<string, Entity> actors = new Dictionary<string, Entity> { { "legchunk", chunkActor } };
		// Every check passes the same actors map, which binds the entity carrying the LegChunk
		// under the legchunk role.
		Func<Condition, bool> holds = condition => condition.Evaluate(actors);

		Condition no = Add<Condition>("No");
		Condition yes = Add<Condition>("Yes");
		yes.Not = true;
		And and = Add<And>("And");
		Or or = Add<Or>("Or");
		AndDefaultFalse andDefaultFalse = Add<AndDefaultFalse>("AndDefaultFalse");
		// With no children, And and Or hold and AndDefaultFalse does not.
		Assert.True(holds(and));
		Assert.True(holds(or));
		Assert.False(holds(andDefaultFalse));
		// A bare Condition is false and Not flips it. So yes-and-no fails, no-or-yes holds, and
		// negating the Or turns it false.
		and.Children.AddRange(new[] { yes, no });
		or.Children.AddRange(new[] { no, yes });
		andDefaultFalse.Children.Add(yes);
		Assert.False(holds(and));
		Assert.True(holds(or));
		Assert.True(holds(andDefaultFalse));
		or.Not = true;
		Assert.False(holds(or));

		RecordBool recordBool = Add<RecordBool>("Bool");
		recordBool.RecordName = "conditions/bool";
		RecordsLibrary.GlobalSet("conditions/bool", true);
		Assert.True(holds(recordBool));
		RecordInt recordInt = Add<RecordInt>("Int");
		recordInt.RecordName = "conditions/int";
		recordInt.Value = 3;
		RecordsLibrary.GlobalSet("conditions/int", 3);
		// The record and Value are both 3, so only the comparisons that accept equality hold.
		foreach (var (type, expected) in new[] { (IntEvalType.Equal, true), (IntEvalType.GreaterThan, false), (IntEvalType.LessThan, false), (IntEvalType.GreaterThanOrEqual, true), (IntEvalType.LessThanOrEqual, true) })
		{
			recordInt.EvaluationType = type;
			Assert.Equal(expected, holds(recordInt));
		}
		// No beat was heaped in this test, so the default comparison holds and GreaterThan fails.
		// No performance is underway either, so "fewer than 1" holds.
		BeatsInHeap beatsInHeap = Add<BeatsInHeap>("Heap");
		Assert.True(holds(beatsInHeap));
		beatsInHeap.EvaluationType = IntEvalType.GreaterThan;
		Assert.False(holds(beatsInHeap));
		PerformancesInProgress performances = Add<PerformancesInProgress>("Performances");
		performances.EvaluationType = IntEvalType.LessThan;
		performances.Value = 1;
		Assert.True(holds(performances));

		IsObjectDestroyed destroyed = Add<IsObjectDestroyed>("Destroyed");
		destroyed.ObjectToMonitor = doomed;
		Assert.False(holds(destroyed));
		// Object.Destroy is deferred to the end of the frame, hence the frame step before the
		// condition can see the object gone.
		UnityEngine.Object.Destroy(doomed);
		Frames(1);
		Assert.True(holds(destroyed));

		ChunkIsAvailable available = Add<ChunkIsAvailable>("Available");
		Assert.True(holds(available));
		// Occupying the chunk with a climber makes it unavailable.
		chunk.Occupy(Add<Climber>("Climber"));
		Assert.False(holds(available));
	}

	/// <summary>
	/// The chained performances all run on the first frame. The int record is set to 5 and then
	/// raised by 3, giving 8, and the toggle flips the seeded true to false.
	/// </summary>
	[Fact]
	public void RecordPerformancesChangeRecords()
	{
		Beat beat = NewBeat("Records", null);
		ChangeIntRecordTo to = Perf<ChangeIntRecordTo>(beat);
		to.Record = "changes/int";
		to.NewValue = 5;
		ChangeIntRecordBy by = Perf<ChangeIntRecordBy>(to);
		by.Record = "changes/int";
		by.NewValue = 3;
		ChangeBoolRecordTo boolTo = Perf<ChangeBoolRecordTo>(by);
		boolTo.RecordName = "changes/bool";
		boolTo.NewValue = true;
		ChangeBoolRecordToggle toggle = Perf<ChangeBoolRecordToggle>(boolTo);
		toggle.Record = "changes/toggled";
		RecordsLibrary.GlobalSet("changes/toggled", true);
		// The setter is added with Add rather than chained with Perf, yet its 4 is expected by the
		// first frame.
		RecordSetter setter = Add<RecordSetter>("Setter");
		setter.RecordName = "changes/set";
		setter.ValueToSet = 4;
		MakeLump(beat);
		Play();

		Frames(1);
		Assert.Equal(8, RecordsLibrary.GlobalValueOfInt("changes/int"));
		Assert.True(RecordsLibrary.GlobalValueOfBool("changes/bool"));
		Assert.False(RecordsLibrary.GlobalValueOfBool("changes/toggled"));
		Assert.Equal(4, RecordsLibrary.GlobalValueOfInt("changes/set"));
	}

	/// <summary>
	/// Nested slash paths resolve separately in the global library and in each entity's own
	/// records, so the entity's 7 does not touch the global 2. Unset paths read as 0 or false and
	/// are not contained, and a global flag is invisible to entity records.
	/// </summary>
	[Fact]
	public void RecordsLibraryKeepsNestedRecordsGloballyAndPerEntity()
	{
		Entity entity = Actor("keeper");
		RecordsLibrary.GlobalSet("library/a/b", 2);
		RecordsLibrary.GlobalSet("library/a/flag", true);
		entity.records.Set("library/a/b", 7);

		Assert.Equal(2, RecordsLibrary.GlobalValueOfInt("library/a/b"));
		Assert.True(RecordsLibrary.GlobalValueOfBool("library/a/flag"));
		Assert.Equal(0, RecordsLibrary.GlobalValueOfInt("library/a/unset"));
		Assert.False(RecordsLibrary.GlobalContains("library/a/unset"));
		Assert.True(RecordsLibrary.GlobalContains("library/a/flag"));
		Assert.Equal(7, entity.records.ValueOfInt("library/a/b"));
		Assert.False(entity.records.Contains("library/a/flag"));
		Assert.False(entity.records.ValueOfBool("library/a/flag"));
	}

	/// <summary>
	/// The lump is brought up for one frame before the delay is handed straight to AddPerformance
	/// with null actors. After one more frame the 0.5 delay is still underway; after the next it is
	/// completed and the count is back to 0.
	/// </summary>
	[Fact]
	public void DelayLastsItsTime()
	{
		MakeLump();
		Play();
		Frames(1);
		Delay delay = Add<Delay>("Delay");
		delay.TimeDelay = 0.5f;
		Lump.AddPerformance(delay, null);

		Frames(1);
		Assert.Equal(1, Lump.NumberOfPerformancesUnderway);
		Frames(1);
		Assert.True(delay.Completed);
		Assert.Equal(0, Lump.NumberOfPerformancesUnderway);
	}

	/// <summary>
	/// Frames here last 0.1 seconds. After 0.1s the waiting beat is heaped and both delays
	/// branching off add are underway. By 0.3s the 0.25 delay has finished, the heap is cleared and
	/// one performance remains. By 0.4s the chain past the clears has set heap/after to 1 and
	/// nothing is underway, and the 100-second delay never completed because it was cleared.
	/// </summary>
	[Fact]
	public void HeapAndPerformancesAreAddedToAndCleared()
	{
		Beat waiting = NewBeat("Waiting", null);
		Never(waiting);
		Beat beat = NewBeat("Clearing", null);
		AddBeatToHeap add = Perf<AddBeatToHeap>(beat);
		add.beatToAdd = waiting;
		Delay longDelay = Perf<Delay>(add);
		longDelay.TimeDelay = 100;
		Delay shortDelay = Perf<Delay>(add);
		shortDelay.TimeDelay = 0.25f;
		ClearPerformances clear = Perf<ClearPerformances>(Perf<ClearBeatHeap>(shortDelay));
		ChangeIntRecordTo after = Perf<ChangeIntRecordTo>(clear);
		after.Record = "heap/after";
		after.NewValue = 1;
		MakeLump(beat);
		Play();

		Frames(1, 0.1f);
		Assert.Equal(1, Lump.NumberOfBeatsInHeap);
		Assert.Equal(2, Lump.NumberOfPerformancesUnderway);
		Frames(2, 0.1f);
		Assert.Equal(0, Lump.NumberOfBeatsInHeap);
		Assert.Equal(1, Lump.NumberOfPerformancesUnderway);
		Frames(1, 0.1f);
		Assert.Equal(1, RecordsLibrary.GlobalValueOfInt("heap/after"));
		Assert.Equal(0, Lump.NumberOfPerformancesUnderway);
		Assert.False(longDelay.Completed);
	}

	/// <summary>
	/// Destroying with a replacement spawns rubble where the target stood, at (1,2,0). The
	/// instantiate with a Location uses spot at (3,0,0), and the one without lands at the origin,
	/// in that order. BehaviourOnOff is given the component's type name and the group is expected
	/// disabled. The four OpenScene steps are expected as (name, additive, asynchronous) requests
	/// in chain order.
	/// </summary>
	[Fact]
	public void ScenePerformancesDestroyInstantiateSwitchAndOpenScenes()
	{
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(1, 2, 0);
		GameObject prefab = Host.MakePrefab(new GameObject("Rubble"));
		Transform spot = new GameObject("Spot").transform;
		spot.position = new Vector3(3, 0, 0);
		FrozenGroup group = Add<FrozenGroup>("Group");
		Beat beat = NewBeat("Effects", null);
		DestroyObject destroy = Perf<DestroyObject>(beat);
		destroy.ObjectToDestroy = target;
		destroy.ReplacementPrefab = prefab;
		Instantiate atSpot = Perf<Instantiate>(destroy);
		atSpot.PrefabToInstantiate = prefab;
		atSpot.Location = spot;
		Instantiate plain = Perf<Instantiate>(atSpot);
		plain.PrefabToInstantiate = prefab;
		BehaviourOnOff off = Perf<BehaviourOnOff>(plain);
		off.owningGameObject = group.gameObject;
		off.ComponentName = "FrozenGroup";
		Performance last = off;
		foreach (var (additive, asynchronous) in new[] { (true, true), (true, false), (false, true), (false, false) })
		{
			OpenScene open = Perf<OpenScene>(last);
			open.SceneName = "Level";
			open.Additive = additive;
			open.Asynchronous = asynchronous;
			last = open;
		}
		MakeLump(beat);
		Play();

		Frames(1);
		Assert.True(target == null);
		Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(3, 0, 0), Vector3.zero }, Host.Objects.Where(o => o.name == "Rubble(Clone)").Select(o => o.transform.position));
		Assert.False(group.enabled);
		Assert.Equal(new[] { ("Level", true, true), ("Level", true, false), ("Level", false, true), ("Level", false, false) }, Application.LevelRequests);
	}

	/// <summary>
	/// Target (3,4,0) lies 5 units from the origin, and SpeedCap 2 with 0.1-second frames allows at
	/// most 0.2 units per frame. So five frames cover at most 1 unit while still moving the walker
	/// off the origin. RunUntil then steps until the move completes, which must leave the walker
	/// within 0.001 of the target.
	/// </summary>
	[Fact]
	public void SimpleMoveCharacterControllerBringsItsActorToTheTarget()
	{
		Entity walker = Actor("walker");
		walker.gameObject.AddComponent<CharacterController>();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(3, 4, 0);
		Beat beat = NewBeat("Walk", null, "me", "walker");
		SimpleMoveCharacterController move = Perf<SimpleMoveCharacterController>(beat);
		move.TargetMovePoint = target;
		move.SpeedCap = 2;
		MakeLump(beat);
		Play();

		for (int i = 0; i < 5; i++)
		{
			Vector3 before = walker.transform.position;
			Frames(1, 0.1f);
			Assert.InRange((walker.transform.position - before).magnitude, 0f, 0.2f);
		}
		Assert.True(walker.transform.position.magnitude > 0.1f);
		RunUntil(() => move.Completed);
		Assert.True((walker.transform.position - target.position).magnitude <= 0.001f);
	}

	/// <summary>
	/// Play registers the existing entities by guid, label and tag, with tags listed in creation
	/// order. A tag added later to a registered entity shows up at once. The tag on an entity
	/// created after Play appears only after MakeLump and a frame, which also heaps kept's owned
	/// beat.
	/// </summary>
	[Fact]
	public void EntitiesAreRegisteredAndTheirBeatsHeapedOnceLumpIsUp()
	{
		Entity gone = Actor("gone", "crowd");
		Entity kept = Actor("kept", "crowd");
		Never(NewBeat("Owned", kept));
		Play();
		Frames(1);

		Assert.Same(gone, Entity.GetEntityByGuid(gone.guid));
		Assert.Same(kept, Entity.GetEntityByUniqueLabel("kept"));
		Assert.Equal(new[] { gone, kept }, Entity.GetEntitiesByTag("crowd"));
		kept.AddTag("lead");
		Entity late = Actor("late");
		late.AddTag("lead");
		Assert.Equal(new[] { kept }, Entity.GetEntitiesByTag("lead"));
		MakeLump();
		Frames(1);
		Assert.Equal(1, Lump.NumberOfBeatsInHeap);
		Assert.Equal(new[] { kept, late }, Entity.GetEntitiesByTag("lead"));
		// Destroyed entities drop out of every list after the frame, and a guid lookup for them
		// throws.
		UnityEngine.Object.Destroy(gone.gameObject);
		UnityEngine.Object.Destroy(late.gameObject);
		Frames(1);
		Assert.Equal(new[] { kept }, Entity.GetEntitiesByTag("crowd"));
		Assert.Equal(new[] { kept }, Entity.GetEntitiesByTag("lead"));
		Assert.Throws<KeyNotFoundException>(() => Entity.GetEntityByGuid(gone.guid));
		// CleanAllLists empties the registries. Guid and label lookups then throw
		// KeyNotFoundException, and a tag lookup throws a plain Exception.
		Entity.CleanAllLists();
		Assert.Throws<KeyNotFoundException>(() => Entity.GetEntityByGuid(kept.guid));
		Assert.Throws<KeyNotFoundException>(() => Entity.GetEntityByUniqueLabel("kept"));
		Assert.Throws<Exception>(() => Entity.GetEntitiesByTag("lead"));
	}

	/// <summary>
	/// A frame run without Play builds a beat's scaffolding. It links the beat into its owner's
	/// owned list, fills in default And and AndDefaultFalse conditions and creates four numbered
	/// children, but it registers no entity.
	/// </summary>
	[Fact]
	public void EditModeFrameBuildsBeatChildrenAndOwnedBeats()
	{
		Entity owner = Actor("author");
		Beat beat = NewBeat("Authored", owner);

		Host.RunFrame();
		Assert.Same(owner, beat.owningEntity);
		Assert.Equal(new BeatRoot[] { beat }, owner._ownedBeats);
		Assert.IsType<And>(beat.engageCondition);
		Assert.IsType<AndDefaultFalse>(beat.dismissCondition);
		Assert.Same(beat.transform, beat.subPerformance.transform.parent);
		Assert.Equal(new[] { "1. Engage Conditions", "2. Dismiss Conditions", "3. Sub-Performances", "4. Next Performances" }, beat.transform.Cast<Transform>().Select(t => t.name));
		Assert.Throws<KeyNotFoundException>(() => Entity.GetEntityByGuid(owner.guid));
	}
}
