/*
 * Builds the scene named by the first argument with the Build helpers, then drives the stub Host.
 * Where edit-mode setup is needed it runs one edit-mode frame, then enters play mode and runs
 * frames of 0.25 s through Frames. The Input setters stand in for keys and the mouse. Story reads
 * records once the evening collection has completed and no performance is underway. Players prints
 * positions and shown clips each frame, and Legs follows a leg and a climber. Ground, declared
 * here, clamps bodies at y = -3 and reports landings, because the stub physics has no collisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Build;

// Does Unity's part: builds a scene in code, runs its frames and prints what happens.
public static class Program
{
	public static int Main(string[] args)
	{
		// With no argument or an unknown name, Main prints the list of scenes and returns exit
		// code 1.
		string scene = args.Length > 0 ? args[0] : "";
		switch (scene)
		{
		case "story":
			Story();
			return 0;
		case "players":
			Players();
			return 0;
		case "legs":
			Legs();
			return 0;
		default:
			Console.WriteLine("Scenes: story, players, legs");
			return 1;
		}
	}

	/// <summary>
	/// When given, report runs after every frame, so Frames(8, report) prints eight reports.
	/// </summary>
	static void Frames(int count, Action report = null)
	{
		for (int i = 0; i < count; i++)
		{
			Host.RunFrame(0.25f);
			if (report != null)
			{
				report();
			}
		}
	}

	static void Story()
	{
		Add<Lump>("Lump").showCastingLog = false;
		Entity ada = Actor("ada", "villager");
		Actor("bo", "villager");
		RecordSetter dawn = Add<RecordSetter>("Dawn");
		dawn.RecordName = "village/day";
		// This is the record that the greeting's condition reads; 1 passes its GreaterThanOrEqual
		// 1 test.
		dawn.ValueToSet = 1;

		// Ada greets a villager once the day has begun; Bo replies in a nested beat.
		Beat greeting = NewBeat("Greeting", ada, "me", "owner", "friend", "#villager");
		// The condition is a grandchild of the greeting, under an And object named "Engage".
		RecordInt day = Add<RecordInt>("Day has begun", Add<And>("Engage", greeting));
		day.RecordName = "village/day";
		day.EvaluationType = IntEvalType.GreaterThanOrEqual;
		day.Value = 1;
		// Each performance is parented under the one before it: the pause under the greeting, the
		// count under the pause, the Reply beat under the count.
		Delay pause = Perf<Delay>(greeting);
		pause.TimeDelay = 1;
		ChangeIntRecordBy count = Perf<ChangeIntRecordBy>(pause);
		count.Record = "village/greetings";
		count.NewValue = 1;
		ChangeBoolRecordTo replied = Perf<ChangeBoolRecordTo>(NewBeat("Reply", count, "me", "bo"));
		replied.RecordName = "village/replied";
		replied.NewValue = true;

		// Then evening: the collection plays the first of its beats that is ready.
		BeatCollection evening = Add<BeatCollection>("Evening");
		AddBeatToHeap toEvening = Perf<AddBeatToHeap>(greeting);
		toEvening.beatToAdd = evening;
		// The heap step is both a child of the greeting and added by hand to greeting.Next.
		greeting.Next.Add(toEvening);
		// Celebrate tests that village/replied is true (Not false) and sets the mood to 10. Sulk
		// tests it with Not true and sets the mood to -10.
		foreach (var (name, mood, happy) in new[] { ("1. Celebrate", 10, true), ("2. Sulk", -10, false) })
		{
			Beat beat = NewBeat(name, evening, "me", "ada");
			RecordBool wasReplied = Add<RecordBool>("Replied", beat);
			wasReplied.RecordName = "village/replied";
			wasReplied.Not = !happy;
			ChangeIntRecordTo change = Perf<ChangeIntRecordTo>(beat);
			change.Record = "village/mood";
			change.NewValue = mood;
		}

		Console.WriteLine("== Edit mode: one frame builds the beats' children and owners");
		// An edit-mode frame runs Start and Update only on [ExecuteInEditMode] scripts, with the
		// default deltaTime of 0.1.
		Host.RunFrame();
		Console.WriteLine("Greeting, owned by " + greeting.owningEntity.name + ": " + string.Join(", ", greeting.transform.Cast<Transform>().Select(t => t.name)));
		Console.WriteLine("Evening plays one of: " + string.Join(", ", evening.Beats.Select(b => b.name)));

		Console.WriteLine("== Play");
		// Entering play mode clears started, so every script's Start runs again in the first play
		// frame.
		Host.EnterPlayMode();
		float time = 0;
		// Each pass prints the time and then runs one 0.25 s frame. The loop has no frame limit.
		do
		{
			time += 0.25f;
			Console.WriteLine("-- " + time + " s");
			Frames(1);
		}
		while (!evening.Completed || Lump.NumberOfPerformancesUnderway > 0);
		// One more frame runs after the exit condition holds, before the results are printed.
		Frames(1);
		Console.WriteLine("Greeting's cast: " + string.Join(", ", greeting.Actors.Select(a => a.Key + " = " + a.Value.name)));
		foreach (string record in new[] { "village/day", "village/greetings", "village/replied", "village/mood" })
		{
			Console.WriteLine(record + " = " + RecordsLibrary.GlobalValueOfInt(record));
		}
	}

	static void Players()
	{
		// In the stub the camera is 800 by 600 pixels with orthographic size 5, so it shows 6.67
		// by 5 units either side of its centre.
		Camera camera = Add<Camera>("Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.gameObject.AddComponent<IMFYCamera>();
		ImForYouPlayer yellow = Player("Yellow", new Vector3(-2, 0, 0));
		ImForYouPlayer blue = Player("Blue", new Vector3(2, 0, 0));
		ImForYouPlayer red = Player("Red", new Vector3(0, 2, 0));
		ImForYouRobot robot = Add<ImForYouRobot>("Robot");
		// The robot gets a bare Entity, without the label and tags that Actor sets.
		robot.gameObject.AddComponent<Entity>();
		robot.transform.position = new Vector3(0, -2, 0);
		robot.gameObject.AddComponent<CharacterController>();
		robot.simpleMover = robot.gameObject.AddComponent<SimpleMover>();
		robot.animatedSprite = Sprite("robot", robot);
		robot.redDummySprite = Sprite("red robot");
		robot.characterRepresentation = Character(robot, "Stand");
		robot.Init();
		Host.EnterPlayMode();
		// One play frame runs Start on every script before the players are initialised and
		// coloured.
		Frames(1);
		foreach (var (player, colour) in new[] { (yellow, IFYColours.Yellow), (blue, IFYColours.Blue), (red, IFYColours.Red) })
		{
			player.Init();
			player.SetColour(colour);
		}
		robot.SetColour(IFYColours.Red);

		Action report = () =>
		{
			foreach (ImForYouPlayer player in ImForYouPlayer.AllPlayers)
			{
				Console.Write(player.name + " " + player.transform.position + " " + Showing(player) + "  ");
			}
			Console.WriteLine();
			// The condition on robot selects "(destroyed)" once the object converts to false.
			Console.WriteLine("   robot alpha " + (robot ? robot.animatedSprite.color.a.ToString("F2") + " " + Showing(robot) : "(destroyed)") + ", camera " + camera.transform.position);
		};
		Console.WriteLine("== Yellow holds D, Blue holds the up arrow, Red holds the mouse button at the top right");
		Input.SetKey(KeyCode.D, true);
		Input.SetKey(KeyCode.UpArrow, true);
		// On the 800 by 600 screen, (700, 500) is viewport (0.875, 0.833), the top right.
		Input.mousePosition = new Vector3(700, 500, 0);
		Input.SetMouseButton(0, true);
		Frames(8, report);
		Console.WriteLine("== All let go");
		Input.SetKey(KeyCode.D, false);
		Input.SetKey(KeyCode.UpArrow, false);
		Input.SetMouseButton(0, false);
		Frames(6, report);
		Console.WriteLine("== Yellow is zapped");
		// Zap is called between frames, so the next line reads its effects before any further
		// frame runs.
		yellow.Zap();
		Console.WriteLine("Yellow " + Showing(yellow) + ", zap sound playing: " + yellow.zapSound.isPlaying + ", still moving: " + yellow.simpleMover.enabled);
		Console.WriteLine("== The robot disappears");
		robot.Disappear();
		// Thirteen frames of 0.25 s cover 3.25 s.
		Frames(13, report);
	}

	static void Legs()
	{
		Camera camera = Add<Camera>("Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		Ground ground = Add<Ground>("Ground");
		// Each touch area covers half of the viewport: x from 0 to 0.5 for the left leg and from
		// 0.5 to 1 for the right.
		LegUpDownManager left = Leg("Left leg", -3, new Rect(0, 0, 0.5f, 1), camera);
		LegUpDownManager right = Leg("Right leg", 3, new Rect(0.5f, 0, 0.5f, 1), camera);
		left.otherLegManager = right;
		right.otherLegManager = left;
		// Ground checks only the bodies in this list.
		ground.bodies.Add(left.legRigidBody);
		ground.bodies.Add(right.legRigidBody);
		// The chunks are children of the right leg, at y = -2 and y = -1.
		LegChunk lower = Add<LegChunk>("Lower chunk", right);
		lower.transform.position = new Vector3(3, -2, 0);
		lower.nextChunk = Add<LegChunk>("Upper chunk", right);
		lower.nextChunk.transform.position = new Vector3(3, -1, 0);
		Climber climber = Add<Climber>("Climber");
		climber.characterController = climber.gameObject.AddComponent<CharacterController>();
		climber.transform.position = new Vector3(3.4f, -2.2f, 0);
		FrozenGroup group = Add<FrozenGroup>("Frozen group");
		Building building = Add<Building>("Building");
		building.frozenGroup = group;
		building.transform.position = new Vector3(-5, -3, 0);
		foreach (float x in new[] { -6f, -4f, 0f })
		{
			// Innocents stand at x -6, -4 and 0; the building is at -5.
			Add<Innocent>("Innocent at " + x).transform.position = new Vector3(x, -3, 0);
		}
		Host.EnterPlayMode();

		Action report = () => Console.WriteLine("   right leg " + right.legRigidBody.position + " (target " + right.saveAxialTargetPointToThisTransform.position + ", lifted " + right.axialBlackHole.enabled + ", stomping " + right.stompForce.enabled + "), climber " + climber.transform.position + " " + climber.climberState);
		Frames(1, report);
		Console.WriteLine("Building captives: " + string.Join(", ", building.captives.Select(i => i.name)));
		Console.WriteLine("== The climber grabs the lower chunk and climbs to its centre");
		climber.hasReservationOn = lower;
		climber.GrabHold(lower);
		climber.ClimbToCentre();
		Frames(2, report);
		Console.WriteLine("== A press in the right half lifts the right leg, and a drag raises it");
		// (600, 150) is viewport (0.75, 0.25), which is inside only the right rectangle. At
		// distance 10 from the camera at z -10, this projects to world (3.33, -2.5, 0).
		Input.mousePosition = new Vector3(600, 150, 0);
		Input.SetMouseButton(0, true);
		Frames(1, report);
		// Viewport y 0.5 projects to world y 0, a drag of 2.5 units upward.
		Input.mousePosition = new Vector3(600, 300, 0);
		Frames(4, report);
		Console.WriteLine("== The climber climbs toward the next chunk, then waits");
		climber.ClimbTowardNext();
		Frames(2, report);
		climber.Wait();
		Console.WriteLine("== A quick flick down and a release stomp the leg");
		// World y falls from 0 to -0.83 in one 0.25 s frame, a velocity of about -3.33 units per
		// second.
		Input.mousePosition = new Vector3(600, 250, 0);
		Frames(1, report);
		// Releasing the button deactivates the area, but the projector keeps its last velocity.
		Input.SetMouseButton(0, false);
		Frames(4, report);
		climber.LetGoChunk();
		Console.WriteLine("Climber lets go: lower chunk available " + lower.Available);
		Console.WriteLine("== The frozen group is switched off");
		group.enabled = false;
		Frames(1);
		Console.WriteLine("Building captives: " + building.captives.Count + ", building enabled " + building.enabled);
	}
}

// Unity's part: the ground at y = -3 stops the legs, and tells a leg when it lands on it.
public class Ground : MonoBehaviour
{
	/// <summary>
	/// Only bodies in this list are clamped and reported.
	/// </summary>
	public List<Rigidbody> bodies = new List<Rigidbody>();
	/// <summary>
	/// Holds bodies already reported as landed, so each landing is announced once until the body
	/// rises above -3 again.
	/// </summary>
	readonly HashSet<Rigidbody> _resting = new HashSet<Rigidbody>();

	/// <summary>
	/// The stub host runs Update after FixedUpdate and the physics step, so this corrects the
	/// position the step has just produced.
	/// </summary>
	void Update()
	{
		foreach (Rigidbody body in bodies)
		{
			if (body.position.y > -3)
			{
				_resting.Remove(body);
				continue;
			}
			body.position = new Vector3(body.position.x, -3, body.position.z);
			body.velocity = Vector3.zero;
			if (_resting.Add(body))
			{
				print("   " + body.name + " lands");
				// In the shown code, LegStateIdentifier's OnCollisionEnter makes the leg liftable,
				// and ConstantForceDisabledOnImpact's OnCollisionEnter switches the stomp force
				// off.
				body.gameObject.SendMessage("OnCollisionEnter");
			}
		}
	}
}
