/*
 * Checks the display and movement scripts in scenes run by the stub host: facing and action
 * choice, clip playback, player colours and controls, key and click movers, robot fading, camera
 * and tween following, billboard and blink, and colour conversion. Objects come from the Build
 * helpers or Add. Play starts the scene, and Frames steps it with a fixed delta, 0.25 s unless one
 * is given.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

public class PresentationTests : SceneTest
{
	/// <summary>
	/// Returns the first component T found on any object with this name; First throws when no such
	/// object has one.
	/// </summary>
	static T Find<T>(string name)
	{
		return Host.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	[Fact]
	public void CharacterShowsOneActionInItsClosestFacingAndMotion()
	{
		CharacterRepresentation character = Character(new GameObject("hero").transform, "Stand", "Walk");
		FacingDirectionActionRepresentation walkRight = Find<FacingDirectionActionRepresentation>("heroWalkRight");
		// The asserts below show the added motions pairing with handlers by index: -up with the
		// handler already there, and up with the new one.
		walkRight.directionMotion.Add(-Vector3.up);
		walkRight.animations.Add(Handler(walkRight, "heroWalkRightUp"));
		walkRight.directionMotion.Add(Vector3.up);
		Play();
		Frames(1);

		// (2, 1, 0) is closest to Right and the action is still Stand, so standing right is shown.
		character.SetDirection(new Vector3(2, 1, 0), Vector3.zero);
		Assert.Equal("heroStandRight", Showing(character));
		character.ChangeAction("Walk");
		character.SetDirection(Right, Vector3.up);
		Assert.Equal("heroWalkRightUp", Showing(character));
		character.SetDirection(Right, -Vector3.up);
		Assert.Equal("heroWalkRight", Showing(character));
		Assert.Contains("because we have no such action", Assert.Throws<Exception>(() => character.ChangeAction("Fly")).Message);
		Add<CharacterRepresentation>("Nobody");
		// A representation with nothing set is expected to throw on its next frame.
		Assert.Contains("You must provide action representations", Assert.Throws<Exception>(() => Frames(1)).Message);
	}

	[Fact]
	public void AnimationHandlerPlaysClips()
	{
		AnimationHandler handler = Add<AnimationHandler>("Handler");
		handler.theAnimation = handler.gameObject.AddComponent<Animation>();

		handler.PlayClip("Wave");
		Assert.True(handler.theAnimation.IsPlaying("Wave"));
		handler.PlayClip("Bow", AnimationPlayMode.Queue);
		Assert.True(handler.theAnimation.IsPlaying("Bow"));
	}

	[Fact]
	public void PlayersTakeTheirColourStandWalkFaceAndZap()
	{
		ImForYouPlayer hero = Player("hero", Right);
		ImForYouPlayer other = Add<ImForYouPlayer>("other");
		Play();
		Frames(1);
		// Init runs after the first play frame, and AllPlayers is expected in Init order.
		hero.Init();
		other.Init();
		Assert.Equal(new[] { hero, other }, ImForYouPlayer.AllPlayers);

		// Yellow, blue and red enable the first keyboard control, the second keyboard control and
		// the mouse control respectively. Yellow comes last, so afterwards the hero moves with the
		// first keyboard control.
		foreach (var (colour, controls, dummy, tag) in new[] { (IFYColours.Red, 2, hero.redDummySprite, "redplayer"), (IFYColours.Blue, 1, hero.blueDummySprite, "blueplayer"), (IFYColours.Yellow, 0, hero.yellowDummySprite, "yellowplayer") })
		{
			hero.SetColour(colour);
			Assert.Equal(new[] { controls == 0, controls == 1, controls == 2 }, new[] { hero.keyboardControl1.enabled, hero.keyboardControl2.enabled, hero.mouseControl.enabled });
			Assert.Same(dummy.anim, hero.animatedSprite.anim);
			Assert.Equal(new[] { hero.GetComponent<Entity>() }, Entity.GetEntitiesByTag(tag));
		}
		Frames(1);
		Assert.Equal("heroStandRight", Showing(hero));
		Input.SetKey(KeyCode.W, true);
		Frames(3);
		Assert.True(hero.transform.position.y > 0);
		Assert.Equal("heroWalkRight", Showing(hero));
		// Placing the hero at Left is expected to turn its shown walk to face left within one
		// frame.
		hero.transform.position = Left;
		Frames(1);
		Assert.Equal("heroWalkLeft", Showing(hero));

		hero.Zap();
		Assert.Equal("heroZapLeft", Showing(hero));
		Assert.True(hero.zapSound.isPlaying);
		Assert.False(hero.enabled || hero.simpleMover.enabled);
	}

	[Fact]
	public void MoversFollowKeysAndClicksWithAndWithoutCharacterController()
	{
		SimpleMover walker = Add<SimpleMover>("Walker");
		IFYKeyMover keys = walker.gameObject.AddComponent<IFYKeyMover>();
		keys.simpleMover = walker;
		SimpleMover clicker = Add<SimpleMover>("Clicker");
		clicker.gameObject.AddComponent<CharacterController>();
		IFYClickMover click = clicker.gameObject.AddComponent<IFYClickMover>();
		click.simpleMover = clicker;
		Add<Camera>("Camera").transform.position = new Vector3(0, 0, -10);
		Play();
		Frames(1);

		Input.SetKey(KeyCode.D, true);
		Frames(3);
		// Three 0.25 s frames with D held put x at 2. Two more frames after release add one more
		// unit, so motion carries on after the key is up.
		Assert.Equal(2, walker.transform.position.x, 3);
		Assert.Equal(1, walker.CurrentVelocity.x, 3);
		Input.SetKey(KeyCode.D, false);
		Frames(2);
		Assert.Equal(3, walker.transform.position.x, 3);

		// With the camera at z -10, this click is expected to target (2, 0, 0), reached within
		// four frames with the velocity back to zero.
		Input.mousePosition = new Vector3(520, 300, 0);
		Input.SetMouseButton(0, true);
		Frames(4);
		Assert.Equal(new Vector3(2, 0, 0).ToString(), clicker.transform.position.ToString());
		Assert.Equal(Vector3.zero, clicker.CurrentVelocity);
		Input.SetMouseButton(0, false);
		Frames(1);
		Assert.Equal(clicker.transform.position, clicker.TargetMovePoint);
	}

	[Fact]
	public void RobotFadesInFacesItsPlayerAndFadesOut()
	{
		ImForYouRobot robot = Add<ImForYouRobot>("robot");
		Entity entity = robot.gameObject.AddComponent<Entity>();
		robot.simpleMover = robot.gameObject.AddComponent<SimpleMover>();
		robot.animatedSprite = Sprite("robot", robot);
		robot.redDummySprite = Sprite("red");
		robot.characterRepresentation = Character(robot, "Stand");
		ImForYouPlayer player = Add<ImForYouPlayer>("player");
		player.transform.position = new Vector3(-3, 0, 0);
		player.IFYColour = IFYColours.Red;
		robot.Init();
		Play();
		Frames(1);
		player.Init();
		robot.SetColour(IFYColours.Red);
		Assert.Equal(new[] { entity }, Entity.GetEntitiesByTag("redrobot"));

		Frames(5);
		// The fade is expected to reach half alpha after five frames and full alpha after twelve.
		Assert.Equal(0.5f, robot.animatedSprite.color.a, 3);
		Frames(7);
		Assert.Equal(1, robot.animatedSprite.color.a);
		Assert.Equal("robotStandLeft", Showing(robot));
		robot.Disappear();
		Assert.False(robot.simpleMover.enabled);
		Frames(6);
		Assert.Equal(0.5f, robot.animatedSprite.color.a, 3);
		Frames(6);
		// Once faded out, the robot is destroyed; == on Object reports a destroyed object as null,
		// and the robot is gone from AllRobots.
		Assert.True(robot == null);
		Assert.DoesNotContain(robot, ImForYouRobot.AllRobots);
	}

	[Fact]
	public void CameraAndTweenFollowTheirTargets()
	{
		ImForYouPlayer first = Add<ImForYouPlayer>("First");
		first.transform.position = new Vector3(2, 0, 0);
		ImForYouPlayer second = Add<ImForYouPlayer>("Second");
		second.transform.position = new Vector3(4, 2, 0);
		IMFYCamera camera = Add<IMFYCamera>("Camera");
		TweenStayOnTransform follower = Add<TweenStayOnTransform>("Follower");
		follower.transformToStickWith = new GameObject("Target").transform;
		follower.transformToStickWith.position = new Vector3(0, 5, 0);
		follower.transformToStickWith.rotation = Quaternion.Euler(0, 90, 0);
		Play();
		first.Init();
		second.Init();

		Frames(2);
		// The camera moves in steps: after two frames it is partway there. It then settles at (3,
		// 1, -10), the midpoint of the players at (2, 0) and (4, 2), held at z -10.
		Assert.InRange(camera.transform.position.x, 0.5f, 2.5f);
		RunUntil(() => (camera.transform.position - new Vector3(3, 1, -10)).magnitude < 0.01f);
		RunUntil(() => (follower.transform.position - new Vector3(0, 5, 0)).magnitude < 0.01f);
		RunUntil(() => Math.Abs(follower.transform.rotation.eulerAngles.y - 90) < 0.1f);
	}

	[Fact]
	public void BillboardTurnsToTheCameraAboutItsAxisAndBlinkBlinks()
	{
		Add<Camera>("Camera").transform.position = new Vector3(0, 5, -10);
		Billboard board = Add<Billboard>("Board");
		board.transform.position = new Vector3(3, 0, 0);
		Blink blink = Add<Blink>("Blink");
		Renderer renderer = blink.GetComponent<Renderer>();
		Play();

		bool[] shown = new bool[4];
		for (int i = 0; i < shown.Length; i++)
		{
			Frames(1);
			shown[i] = renderer.enabled;
		}
		// Four frames of 0.25 s give the blink pattern off, on, on, off.
		Assert.Equal(new[] { false, true, true, false }, shown);
		// From the board at (3, 0, 0), the camera at (0, 5, -10) lies along (-3, 5, -10). With the
		// height dropped, the board turns only about its vertical axis to face (-3, 0, -10), and
		// its up stays up.
		Assert.Equal(new Vector3(-3, 0, -10).normalized.ToString(), (board.transform.rotation * Vector3.forward).ToString());
		Assert.Equal(Vector3.up.ToString(), (board.transform.rotation * Vector3.up).ToString());
	}

	[Fact]
	public void ColoursConvertBothWays()
	{
		foreach (Color colour in new[] { new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0.25f, 0.5f, 0.75f, 1) })
		{
			Colours.RGBToHSL(colour, out float h, out float s, out float l);
			Color back = Colours.HSLToRGB(h, s, l);
			// The round trip from RGB to HSL and back is expected to match to three decimals, the
			// F3 precision of Color.ToString.
			Assert.Equal(colour.ToString(), back.ToString());
		}
	}
}
