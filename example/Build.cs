/*
 * Makes GameObjects in code through Add, which names a new object, puts it under a parent
 * component's transform if one is given, and adds one component. The other helpers are built on
 * Add. Character gives each action a left and a right FacingDirectionActionRepresentation, and
 * each of those holds a Handler whose sprite comes from Sprite. Player and Leg connect the many
 * components that their scripts read. Showing then walks the finished hierarchy to report which
 * handler clips are on screen.
 */
using System.Collections.Generic;
using UnityEngine;

// Builds objects in code as an author would in the editor; the tests build with it too.
public static class Build
{
	/// <summary>
	/// Character stores these directions alongside the facing representations, in the same order:
	/// Left first, then Right.
	/// </summary>
	public static readonly Vector3 Left = new Vector3(-1, 0, 0);
	public static readonly Vector3 Right = new Vector3(1, 0, 0);

	/// <summary>
	/// With a null parent the object stays at the root of the scene. Add returns the added
	/// component, not the GameObject.
	/// </summary>
	public static T Add<T>(string name, Component parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
		{
			gameObject.transform.parent = parent.transform;
		}
		return gameObject.AddComponent<T>();
	}

	public static Entity Actor(string label, params string[] tags)
	{
		Entity entity = Add<Entity>(label);
		// The label is also the object's name, and the tags are appended in the order given.
		entity.uniqueLabel = label;
		entity.tags.AddRange(tags);
		return entity;
	}

	// The cast comes in pairs: a role, then the entity markup that fills it.
	public static Beat NewBeat(string name, Component parent, params string[] cast)
	{
		Beat beat = Add<Beat>(name, parent);
		// Example: ("me", "owner", "friend", "#villager") gives the roles me and friend, filled by
		// owner and #villager. With an odd count, cast[i + 1] throws IndexOutOfRangeException.
		for (int i = 0; i < cast.Length; i += 2)
		{
			beat.actingRoles.Add(cast[i]);
			beat.actingEntities.Add(cast[i + 1]);
		}
		return beat;
	}

	// A child performance: the edit-mode frame makes it its parent's sub-performance or Next.
	public static T Perf<T>(Component parent) where T : Performance
	{
		// The object is named after the type, so Perf<Delay> makes an object called "Delay".
		return Add<T>(typeof(T).Name, parent);
	}

	// A sprite with a library of one clip.
	public static tk2dAnimatedSprite Sprite(string clip, Component owner = null)
	{
		// With an owner, the sprite goes on the owner's own object; without one, it goes on a new
		// root object named after the clip. In both cases the library is a separate root object.
		tk2dAnimatedSprite sprite = owner == null ? Add<tk2dAnimatedSprite>(clip) : owner.gameObject.AddComponent<tk2dAnimatedSprite>();
		sprite.anim = Add<tk2dSpriteAnimation>(clip + " library");
		// The library holds only this clip, so Play(clip) is the only call that finds a clip in
		// it.
		sprite.anim.clips = new[] { new tk2dSpriteAnimationClip { name = clip } };
		return sprite;
	}

	public static TwoDeeToolkitCharacterAnimationHandler Handler(Component parent, string clip)
	{
		TwoDeeToolkitCharacterAnimationHandler handler = Add<TwoDeeToolkitCharacterAnimationHandler>(clip, parent);
		handler.animationClipName = clip;
		// The sprite goes on the handler's own object, and its clip name matches
		// animationClipName, as Showing requires.
		handler.twodeeTKAnimatedSprite = Sprite(clip, handler);
		return handler;
	}

	// Each action faces left or right, with one animation each, its clip named owner + action + side.
	public static CharacterRepresentation Character(Component owner, params string[] actions)
	{
		// The CharacterRepresentation sits on the owner's object, and each action becomes a child
		// object of the owner.
		CharacterRepresentation character = owner.gameObject.AddComponent<CharacterRepresentation>();
		foreach (string name in actions)
		{
			ActionRepresentation action = Add<ActionRepresentation>(name, owner);
			foreach (var (side, direction) in new[] { ("Left", Left), ("Right", Right) })
			{
				// Example: owner "Yellow" with action "Walk" gives the objects and clips
				// "YellowWalkLeft" and "YellowWalkRight".
				FacingDirectionActionRepresentation facing = Add<FacingDirectionActionRepresentation>(owner.name + name + side, action);
				facing.animations.Add(Handler(facing, owner.name + name + side));
				action.facingDirectionRepresentations.Add(facing);
				// Both lists grow together, so index 0 of each belongs to Left and index 1 to
				// Right.
				action.directionFacing.Add(direction);
			}
			character.actionRepresentations.Add(action);
		}
		// At least one action is needed, because with none, index 0 throws
		// ArgumentOutOfRangeException.
		character.initialAction = character.actionRepresentations[0];
		return character;
	}

	// The clips that the handlers below the object show on their sprites.
	public static string Showing(Component owner)
	{
		List<string> shown = new List<string>();
		// Searches depth-first, so a parent's clip comes before those of its descendants.
		foreach (Transform child in owner.transform)
		{
			TwoDeeToolkitCharacterAnimationHandler handler = child.GetComponent<TwoDeeToolkitCharacterAnimationHandler>();
			tk2dAnimatedSprite sprite = handler == null ? null : handler.twodeeTKAnimatedSprite;
			// A handler counts only when its sprite is enabled and is playing the handler's own
			// clip. Its children are searched either way.
			if (sprite != null && sprite.enabled && sprite.CurrentClip != null && sprite.CurrentClip.name == handler.animationClipName)
			{
				shown.Add(handler.animationClipName);
			}
			string below = Showing(child);
			if (below.Length > 0)
			{
				// The nested result is already joined with commas, so the whole result is one flat
				// list, or "" when nothing shows.
				shown.Add(below);
			}
		}
		return string.Join(",", shown);
	}

	// Keyboard 1 is WASD, keyboard 2 the arrows; SetColour picks the controls.
	public static ImForYouPlayer Player(string name, Vector3 position)
	{
		Entity entity = Actor(name);
		entity.transform.position = position;
		GameObject o = entity.gameObject;
		ImForYouPlayer player = o.AddComponent<ImForYouPlayer>();
		o.AddComponent<CharacterController>();
		player.simpleMover = o.AddComponent<SimpleMover>();
		// Both movers sit on the same object; only the second is rebound, to the arrow keys.
		player.keyboardControl1 = o.AddComponent<IFYKeyMover>();
		player.keyboardControl2 = o.AddComponent<IFYKeyMover>();
		player.keyboardControl2.upKey = KeyCode.UpArrow;
		player.keyboardControl2.downKey = KeyCode.DownArrow;
		player.keyboardControl2.leftKey = KeyCode.LeftArrow;
		player.keyboardControl2.rightKey = KeyCode.RightArrow;
		player.mouseControl = o.AddComponent<IFYClickMover>();
		// All three controls drive the same SimpleMover, so whichever control is picked moves the
		// player the same way.
		player.keyboardControl1.simpleMover = player.keyboardControl2.simpleMover = player.mouseControl.simpleMover = player.simpleMover;
		player.animatedSprite = Sprite(name, player);
		player.yellowDummySprite = Sprite("yellow");
		player.blueDummySprite = Sprite("blue");
		player.redDummySprite = Sprite("red");
		player.zapSound = o.AddComponent<AudioSource>();
		// The player's own sprite holds only the clip named after the player. The character's
		// clips, such as "YellowZapLeft", live on the handlers' sprites.
		player.characterRepresentation = Character(player, "Stand", "Walk", "Zap");
		return player;
	}

	// A leg standing at x, with its touch area on the given half of the view.
	public static LegUpDownManager Leg(string name, float x, Rect half, Camera camera)
	{
		// The touch area is a separate root object, not a child of the leg.
		TouchArea area = Add<TouchArea>(name + " touch area");
		area.viewportCamera = camera;
		area.viewportRect = half;
		LegUpDownManager leg = Add<LegUpDownManager>(name);
		// y = -3 is the height at which Program's Ground stops bodies, so the leg starts on the
		// ground.
		leg.transform.position = new Vector3(x, -3, 0);
		leg.touchAreaWorldProjector = area.gameObject.AddComponent<TouchAreaWorldProjector>();
		leg.touchAreaWorldProjector.touchArea = area;
		leg.legRigidBody = leg.gameObject.AddComponent<Rigidbody>();
		leg.legStateIdentifier = leg.gameObject.AddComponent<LegStateIdentifier>();
		leg.axialBlackHole = leg.gameObject.AddComponent<AxialBlackHole>();
		// One new root transform serves as both the black hole's target and the leg manager's
		// saved target point.
		leg.saveAxialTargetPointToThisTransform = leg.axialBlackHole.target = new GameObject(name + " target").transform;
		leg.gravityForce = leg.gameObject.AddComponent<ConstantForce>();
		leg.gravityForce.force = new Vector3(0, -10, 0);
		leg.stompForce = leg.gameObject.AddComponent<ConstantForceDisabledOnImpact>();
		leg.stompForce.force = new Vector3(0, -30, 0);
		// The stomp force starts switched off; ConstantForceDisabledOnImpact switches itself off
		// again in OnCollisionEnter.
		leg.stompForce.enabled = false;
		// This is the same rectangle as the touch area's viewport rectangle.
		leg.viewportConstraints = half;
		return leg;
	}
}
