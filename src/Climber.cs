using UnityEngine;

public class Climber : MonoBehaviour {

	public enum ClimberState {
		NotClimbing,		
		WillGrabHold,
		JustGrabbedHold,
		ClimbingToCentre,
		ClimbingToNext,
		Waiting
	};
	
	public CharacterController characterController;

	public float hangOnStrength = 450f;
	
	private LegChunk _legChunkBeingClimbedOn;

	private Vector3 _localPosFirstAttachedOnChunk = new Vector3();
	
	private GameObject _climbAxis;
	
	protected static GameObject ClimbAxisParent;

	public ClimberState climberState = ClimberState.NotClimbing;

	public LegChunk hasReservationOn = null;
	
	public LegChunk LegChunkBeingClimbedOn
	{
		get { return _legChunkBeingClimbedOn; }
	}

	public void GrabHold(LegChunk chunk)
	{
		// make sure we have a reservation
		if (hasReservationOn == null) {
			throw new System.Exception (gameObject.name + ": is trying to grab " + chunk.gameObject.name + " but has no reservation.");
		}
		else if (hasReservationOn != chunk) {
			throw new System.Exception (gameObject.name + ": has reservation for " + hasReservationOn.gameObject.name + " but is trying to grab " + chunk.gameObject.name + ".");
		}

		// cancel reservation
		hasReservationOn = null;



		if (LegChunkBeingClimbedOn != null) {
			LegChunkBeingClimbedOn.occupiedBy = null;
		}
		
		_legChunkBeingClimbedOn = chunk;
		_legChunkBeingClimbedOn.Occupy (this);
		
		_localPosFirstAttachedOnChunk = chunk.GetLocalPosition (characterController.transform.position);
		
		// set the climb axis to directly above the chunk
		_climbAxis.transform.position = _localPosFirstAttachedOnChunk;

		// stop any iTween
		iTween.Stop (_climbAxis);
		
		// flag off that we need to start iTweening toward the centre
		climberState = ClimberState.JustGrabbedHold;
	}
	
	public void LetGoChunk()
	{
		if (_legChunkBeingClimbedOn == null) {
			throw new System.Exception ("Hey! You can't let go when you aren't climbing on something.");
		}
		
		// Stop the chunk from moving
		_legChunkBeingClimbedOn.Relinquish (this);
		_legChunkBeingClimbedOn = null;
		
		// Not climbing any more
		climberState = ClimberState.NotClimbing;
	}
	
	public void ClimbToCentre()
	{
		Vector3 localTargetPosition = Vector3.zero;
		climberState = ClimberState.ClimbingToCentre;
		ClimbSomewhereLocal (localTargetPosition);
	}
	
	public void ClimbTowardNext()
	{
		// get the position of the next chunk
		Vector3 localTargetPosition = _legChunkBeingClimbedOn.GetLocalPosition (_legChunkBeingClimbedOn.nextChunk.transform.position);
		climberState = ClimberState.ClimbingToNext;
		ClimbSomewhereLocal (localTargetPosition);
	}
	
	private void ClimbSomewhereLocal(Vector3 localTargetPosition)
	{
		// stop any iTween
		iTween.Stop (_climbAxis);

		// iTween the climb axis
		iTween.MoveTo (_climbAxis, iTween.Hash (
			"position", localTargetPosition,
			"speed", 3,
			"easetype", iTween.EaseType.easeInOutSine)
		);
	}
	
	public void Wait()
	{
		// Make sure we don't get in the way
		iTween.Stop (_climbAxis);
		
		climberState = ClimberState.Waiting;
	}
	
	private void Start()
	{
		// make a universal parent object
		if (ClimbAxisParent == null) {
			ClimbAxisParent = new GameObject ("Climb Axes");
			ClimbAxisParent.transform.position = Vector3.zero;
		}
		
		// Make a new climb axis
		_climbAxis = new GameObject ("ClimberAxis");
		_climbAxis.transform.parent = ClimbAxisParent.transform;
	}
	
	private void LateUpdate()
	{
		if (_legChunkBeingClimbedOn == null) {
			return;
		}

		// apply the climber's position onto that of the climb axis
		characterController.transform.position = _legChunkBeingClimbedOn.GetWorldPosition (_climbAxis.transform.position);
	}
}
