/*
 * Runs a robot through three phases: fading its sprite in over _appearTime seconds, facing the
 * player of its own colour while counting down timeLimit, and after Disappear fading out over
 * _disappearTime seconds before destroying itself. It keeps a shared static registry like the
 * players, and SetColour picks its sprite animation and entity tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImForYouRobot : MonoBehaviour {

	public SimpleMover simpleMover;
	public CharacterRepresentation characterRepresentation;
	
	public tk2dAnimatedSprite animatedSprite;

	public tk2dAnimatedSprite yellowDummySprite;
	public tk2dAnimatedSprite blueDummySprite;
	public tk2dAnimatedSprite redDummySprite;

	public static List<ImForYouRobot> AllRobots = new List<ImForYouRobot> ();

	public IFYColours IFYColour = IFYColours.X;

	public float timeLimit = 10;

	private RobotState robotState;
	private float _appearTime = 3f;
	private float _disappearTime = 3f;
	private float _timer;
	
	void Start()
	{
	}

	void OnDestroy()
	{
		if (AllRobots.Contains (this)) {
			AllRobots.Remove (this);
		}
	}

	public void Init()
	{
		if (!AllRobots.Contains (this)) {
			AllRobots.Add (this);
		}
		// Starts the fade-in timer; alpha 0 keeps the sprite invisible until the appearing branch
		// raises it.
		_timer = _appearTime;
		
		animatedSprite.color = new Color (1, 1, 1, 0);
	}

	public void Disappear()
	{
		robotState = RobotState.disappearing;

		// Disabling the mover stops movement during the fade-out.
		simpleMover.enabled = false;
	}

	public void SetColour(IFYColours colour)
	{
		Entity entity = GetComponent<Entity> ();

		IFYColour = colour;

		switch (IFYColour) {
		case IFYColours.Yellow:
			animatedSprite.anim = yellowDummySprite.anim;
			entity.AddTag("yellowrobot");
			break;
		case IFYColours.Blue:
			animatedSprite.anim = blueDummySprite.anim;
			entity.AddTag("bluerobot");
			break;
		case IFYColours.Red:
			animatedSprite.anim = redDummySprite.anim;
			entity.AddTag("redrobot");
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (robotState == RobotState.normal) {
			
			timeLimit -= Time.deltaTime;
			
			if (characterRepresentation == null && simpleMover == null) {
				return;
			}
		
		Vector3 moveTarget = simpleMover.TargetMovePoint;
		// The last player in AllPlayers with the same colour wins; with none, the facing target is
		// the mover's current TargetMovePoint. Only facing uses it; the mover's target is not
		// changed here.
		foreach (ImForYouPlayer player in ImForYouPlayer.AllPlayers) {
			
			if (player.IFYColour == IFYColour) {
				moveTarget = player.transform.position;
			}
		}
		
		// Get the direction and place them facing
		Vector3 facingDirection = moveTarget - transform.position;
		
		// Apply
		characterRepresentation.SetDirection (facingDirection, simpleMover.CurrentVelocity);
		} else if (robotState == RobotState.appearing) {
			
			_timer -= Time.deltaTime;
			
			if (_timer <= 0) {
				robotState = RobotState.normal;
				_timer = 0;
			}
			
			// Alpha rises linearly; e.g. with _appearTime 3 and 1 second left, alpha is 1 - 1/3,
			// about 0.67.
			float alpha = 1.0f - (_timer/_appearTime);
			animatedSprite.color = new Color (1, 1, 1, alpha);
			
			if (_timer == 0) {
				// Preloading the fade-out time lets a later Disappear start from full opacity.
				_timer = _disappearTime;
			}
		} else {
			
			_timer -= Time.deltaTime;
			
			if (_timer <= 0) {
				_timer = 0;
			}
			
			// Alpha falls linearly to 0; e.g. 1.5 seconds left of 3 gives 0.5.
			float alpha = _timer/_disappearTime;
			animatedSprite.color = new Color (1, 1, 1, alpha);
			
			if (_timer == 0) {
				// Destroying the object runs OnDestroy, which removes it from AllRobots.
				Destroy (gameObject);
			}
		}
	}
}
