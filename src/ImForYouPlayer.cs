/*
 * Drives a player character: Init registers it in a shared static list, SetColour picks its input
 * source, sprite animation and entity tag, and each frame it faces away from the average position
 * of the other players while choosing a stand or walk action from its mover's velocity. Zap plays
 * a one-off action and sound, then disables this component and the mover, which also ends the
 * per-frame updates. OnDestroy removes the player from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImForYouPlayer : MonoBehaviour {

	public SimpleMover simpleMover;
	public CharacterRepresentation characterRepresentation;

	public tk2dAnimatedSprite animatedSprite;

	public tk2dAnimatedSprite yellowDummySprite;
	public tk2dAnimatedSprite blueDummySprite;
	public tk2dAnimatedSprite redDummySprite;

	public IFYKeyMover keyboardControl1;
	public IFYKeyMover keyboardControl2;
	public IFYClickMover mouseControl;

	/// <summary>
	/// Holds each player that called Init; players read it for facing, and robots read it to find
	/// the player of their colour.
	/// </summary>
	public static List<ImForYouPlayer> AllPlayers = new List<ImForYouPlayer> ();

	public AudioSource zapSound;

	public IFYColours IFYColour = IFYColours.X;

	void Start()
	{
	}

	public void Init()
	{
		if (!AllPlayers.Contains (this)) {
			AllPlayers.Add (this);
		}
	}

	void OnDestroy()
	{
		if (AllPlayers.Contains (this)) {
			AllPlayers.Remove (this);
		}
	}

	public void SetColour(IFYColours colour)
	{
		Entity entity = GetComponent<Entity> ();

		IFYColour = colour;

		// Each colour enables exactly one input source and copies the animation from the matching
		// dummy sprite; any other value leaves controls and sprite unchanged.
		switch (IFYColour) {
		case IFYColours.Yellow:
			keyboardControl1.enabled = true;
			keyboardControl2.enabled = false;
			mouseControl.enabled = false;
			animatedSprite.anim = yellowDummySprite.anim;
			entity.AddTag("yellowplayer");
			break;
		case IFYColours.Blue:
			keyboardControl1.enabled = false;
			keyboardControl2.enabled = true;
			mouseControl.enabled = false;
			animatedSprite.anim = blueDummySprite.anim;
			entity.AddTag("blueplayer");
			break;
		case IFYColours.Red:
			keyboardControl1.enabled = false;
			keyboardControl2.enabled = false;
			mouseControl.enabled = true;
			animatedSprite.anim = redDummySprite.anim;
			entity.AddTag("redplayer");
			break;
		}
	}

	public void Zap()
	{
		// Zap disables this component, so a repeat call does nothing.
		if (!enabled) {
			return;
		}

		// Zap animation
		characterRepresentation.ChangeAction ("Zap");
		
		// Get the direction and place them facing
		Vector3 totalPosition = new Vector3 ();
		for (int i = 0; i < AllPlayers.Count; i++) {
			if (AllPlayers[i] != this) {
				totalPosition += AllPlayers[i].transform.position;
			}
		}
		// Divides by the number of other players, floored at 1; e.g. with three registered players
		// the two others' positions are summed and halved, and a lone player keeps the zero
		// vector.
		totalPosition /= Mathf.Max (1, AllPlayers.Count - 1);

		// Facing direction is the direction to center
		Vector3 facingDirection = transform.position - totalPosition;
		// The facing vector points from the others' centre toward this player; the mover's
		// velocity picks the matching motion variant of the Zap action.
		characterRepresentation.SetDirection (facingDirection, simpleMover.CurrentVelocity);

		// SFX
		zapSound.Play ();

		// Disable characters
		enabled = false;
		// Stopping the mover freezes the player in place.
		simpleMover.enabled = false;
	}
	
	void Update () {

		if (characterRepresentation == null && simpleMover == null) {
			return;
		}

		// Get the direction and place them facing
		Vector3 totalPosition = new Vector3 ();
		for (int i = 0; i < AllPlayers.Count; i++) {
			if (AllPlayers[i] != this) {
				totalPosition += AllPlayers[i].transform.position;
			}
		}
		totalPosition /= Mathf.Max (1, AllPlayers.Count - 1);

		// Facing direction is the direction to center
		Vector3 facingDirection = transform.position - totalPosition;

		// Check for standing
		if (simpleMover.CurrentVelocity.magnitude <= 0.001f) {
			// Velocity at or below 0.001 counts as standing; ChangeAction returns early for the
			// current action, so calling it every frame does no extra work.
			characterRepresentation.ChangeAction("Stand");
		}
		else {
			characterRepresentation.ChangeAction("Walk");
		}
		
		// Apply
		characterRepresentation.SetDirection(facingDirection, simpleMover.CurrentVelocity);
	}
}
