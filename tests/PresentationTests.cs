using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PresentationTests : SceneTest
{
	static readonly Vector3 Left = new Vector3(-1, 0, 0);
	static readonly Vector3 Right = new Vector3(1, 0, 0);

	static T Find<T>(string name)
	{
		return Host.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	// True when the handler of that clip shows it on its sprite.
	static bool Shown(string clip)
	{
		tk2dAnimatedSprite sprite = Find<tk2dAnimatedSprite>(clip);
		return sprite.enabled && sprite.CurrentClip != null && sprite.CurrentClip.name == clip;
	}

	static tk2dAnimatedSprite Sprite(string clip, Component owner = null)
	{
		tk2dAnimatedSprite sprite = owner == null ? Add<tk2dAnimatedSprite>(clip) : owner.gameObject.AddComponent<tk2dAnimatedSprite>();
		sprite.anim = Add<tk2dSpriteAnimation>(clip + " library");
		sprite.anim.clips = new[] { new tk2dSpriteAnimationClip { name = clip } };
		return sprite;
	}

	static TwoDeeToolkitCharacterAnimationHandler Handler(Component parent, string clip)
	{
		TwoDeeToolkitCharacterAnimationHandler handler = Add<TwoDeeToolkitCharacterAnimationHandler>(clip, parent);
		handler.animationClipName = clip;
		handler.twodeeTKAnimatedSprite = Sprite(clip, handler);
		return handler;
	}

	// Each action faces left or right, with one animation each, its clip named owner + action + side.
	static CharacterRepresentation Character(Component owner, params string[] actions)
	{
		CharacterRepresentation character = owner.gameObject.AddComponent<CharacterRepresentation>();
		foreach (string name in actions)
		{
			ActionRepresentation action = Add<ActionRepresentation>(name, owner);
			foreach (var (side, direction) in new[] { ("Left", Left), ("Right", Right) })
			{
				FacingDirectionActionRepresentation facing = Add<FacingDirectionActionRepresentation>(owner.name + name + side, action);
				facing.animations.Add(Handler(facing, owner.name + name + side));
				action.facingDirectionRepresentations.Add(facing);
				action.directionFacing.Add(direction);
			}
			character.actionRepresentations.Add(action);
		}
		character.initialAction = character.actionRepresentations[0];
		return character;
	}

	[Fact]
	public void CharacterShowsOneActionInItsClosestFacingAndMotion()
	{
		CharacterRepresentation character = Character(new GameObject("hero").transform, "Stand", "Walk");
		FacingDirectionActionRepresentation walkRight = Find<FacingDirectionActionRepresentation>("heroWalkRight");
		walkRight.directionMotion.Add(-Vector3.up);
		walkRight.animations.Add(Handler(walkRight, "heroWalkRightUp"));
		walkRight.directionMotion.Add(Vector3.up);
		Play();
		Frames(1);

		character.SetDirection(new Vector3(2, 1, 0), Vector3.zero);
		Assert.True(Shown("heroStandRight"));
		character.ChangeAction("Walk");
		character.SetDirection(Right, Vector3.up);
		Assert.False(Shown("heroStandRight"));
		Assert.True(Shown("heroWalkRightUp"));
		character.SetDirection(Right, -Vector3.up);
		Assert.False(Shown("heroWalkRightUp"));
		Assert.True(Shown("heroWalkRight"));
		Assert.Contains("because we have no such action", Assert.Throws<Exception>(() => character.ChangeAction("Fly")).Message);
		Add<CharacterRepresentation>("Nobody");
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

	static ImForYouPlayer Player(string name, Vector3 position)
	{
		Entity entity = Actor(name);
		entity.transform.position = position;
		GameObject o = entity.gameObject;
		ImForYouPlayer player = o.AddComponent<ImForYouPlayer>();
		player.simpleMover = o.AddComponent<SimpleMover>();
		player.keyboardControl1 = o.AddComponent<IFYKeyMover>();
		player.keyboardControl2 = o.AddComponent<IFYKeyMover>();
		player.mouseControl = o.AddComponent<IFYClickMover>();
		player.keyboardControl1.simpleMover = player.keyboardControl2.simpleMover = player.mouseControl.simpleMover = player.simpleMover;
		player.animatedSprite = Sprite(name, player);
		player.yellowDummySprite = Sprite("yellow");
		player.blueDummySprite = Sprite("blue");
		player.redDummySprite = Sprite("red");
		player.zapSound = o.AddComponent<AudioSource>();
		player.characterRepresentation = Character(player, "Stand", "Walk", "Zap");
		return player;
	}

	[Fact]
	public void PlayersTakeTheirColourStandWalkFaceAndZap()
	{
		ImForYouPlayer hero = Player("hero", Right);
		ImForYouPlayer other = Add<ImForYouPlayer>("other");
		Play();
		Frames(1);
		hero.Init();
		other.Init();

		foreach (var (colour, controls, dummy, tag) in new[] { (IFYColours.Red, 2, hero.redDummySprite, "redplayer"), (IFYColours.Blue, 1, hero.blueDummySprite, "blueplayer"), (IFYColours.Yellow, 0, hero.yellowDummySprite, "yellowplayer") })
		{
			hero.SetColour(colour);
			Assert.Equal(new[] { controls == 0, controls == 1, controls == 2 }, new[] { hero.keyboardControl1.enabled, hero.keyboardControl2.enabled, hero.mouseControl.enabled });
			Assert.Same(dummy.anim, hero.animatedSprite.anim);
			Assert.Equal(new[] { hero.GetComponent<Entity>() }, Entity.GetEntitiesByTag(tag));
		}
		Frames(1);
		Assert.True(Shown("heroStandRight"));
		Input.SetKey(KeyCode.W, true);
		Frames(3);
		Assert.True(hero.transform.position.y > 0);
		Assert.True(Shown("heroWalkRight"));
		hero.transform.position = Left;
		Frames(1);
		Assert.True(Shown("heroWalkLeft"));

		hero.Zap();
		Assert.True(Shown("heroZapLeft"));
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
		Assert.Equal(2, walker.transform.position.x, 3);
		Assert.Equal(1, walker.CurrentVelocity.x, 3);
		Input.SetKey(KeyCode.D, false);
		Frames(2);
		Assert.Equal(3, walker.transform.position.x, 3);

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
		Assert.Equal(0.5f, robot.animatedSprite.color.a, 3);
		Frames(7);
		Assert.Equal(1, robot.animatedSprite.color.a);
		Assert.True(Shown("robotStandLeft"));
		robot.Disappear();
		Assert.False(robot.simpleMover.enabled);
		Frames(6);
		Assert.Equal(0.5f, robot.animatedSprite.color.a, 3);
		Frames(6);
		Assert.True(robot == null);
		Assert.DoesNotContain(robot, ImForYouRobot.AllRobots);
	}

	[Fact]
	public void CameraAndTweenFollowTheirTargets()
	{
		Add<ImForYouPlayer>("a").transform.position = new Vector3(2, 0, 0);
		Add<ImForYouPlayer>("b").transform.position = new Vector3(4, 2, 0);
		IMFYCamera camera = Add<IMFYCamera>("Camera");
		TweenStayOnTransform follower = Add<TweenStayOnTransform>("Follower");
		follower.transformToStickWith = new GameObject("Target").transform;
		follower.transformToStickWith.position = new Vector3(0, 5, 0);
		follower.transformToStickWith.rotation = Quaternion.Euler(0, 90, 0);
		Play();
		foreach (GameObject player in Host.Objects.Where(o => o.name.Length == 1))
		{
			player.GetComponent<ImForYouPlayer>().Init();
		}

		Frames(2);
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
		Assert.Equal(new[] { false, true, true, false }, shown);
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
			Assert.Equal(colour.ToString(), back.ToString());
		}
	}
}
