/*
 * Moves its object toward a settable target point each frame and exposes the resulting velocity
 * for animation code. With a CharacterController it moves at constant SpeedCap until within
 * arrivalTolerance; without one it steps the transform with MoveTowards and reports the per-frame
 * displacement, so the two paths give velocity on different scales.
 */
using UnityEngine;

public class SimpleMover : MonoBehaviour {

	public bool wantsToFinishCurrentMotion;
	
	public float SpeedCap = 4f;
	public float SmoothTime = 0.5f;
	public float arrivalTolerance = 0.1f;

	public bool drawGizmos = false;
	
	private Vector3 _currentVelocity = new Vector3();
	
	private Vector3 _targetMovePoint = new Vector3();
	
	private CharacterController _characterController = null;
	
	public Vector3 CurrentVelocity
	{
		get {
			return _currentVelocity;
		}
	}
	
	void Start() {
		// The target starts at the current position so the object stays put until TargetMovePoint
		// is set.
		_targetMovePoint = this.transform.position;
		_characterController = GetComponent<CharacterController> ();
	}
	
	void Update () {
		
		// if we don't have a character controller, use a MoveTowards
		if (_characterController == null) {
			
			print ("No character controller");
			
			Vector3 originalPosition = transform.position;
			// MoveTowards never overshoots, so the object lands exactly on the target.
			transform.position = Vector3.MoveTowards(transform.position, _targetMovePoint, SpeedCap * Time.deltaTime);
			_currentVelocity = transform.position - originalPosition;
		}
		else {
			
			Vector3 dist = _targetMovePoint - transform.position;

			// Inside the tolerance velocity is zeroed, which the player code reads as standing;
			// e.g. a 0.05 gap with tolerance 0.1 stops movement.
			if (dist.magnitude < arrivalTolerance) {
				_currentVelocity = Vector3.zero;
			}
			else {
				_currentVelocity = dist.normalized * SpeedCap;
				// Collisions can block the controller, but _currentVelocity still reports the
				// requested speed.
				_characterController.Move(_currentVelocity * Time.deltaTime);
			}
		}
	}
	
	void FixedUpdate() {
		
	}
	
	public Vector3 TargetMovePoint {
		get {
			return _targetMovePoint;
		}
		set {
			_targetMovePoint = value;
		}
	}

	void OnDrawGizmos()
	{
		if (!drawGizmos) {
			return;
		}

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(TargetMovePoint, 0.05f);
	}
}
