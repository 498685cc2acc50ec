/*
 * Raises and drops one leg from touch input, working with a paired manager for the other leg. When
 * a touch starts, the leg switches from gravity to the axial black hole pull, and its target
 * transform follows the finger's drag from where the leg began. On release, a fast downward drag
 * enables the stomp force, and gravity resumes once the leg stops rising. Only one leg is lifted
 * at a time.
 */
using UnityEngine;

public class LegUpDownManager : DependentMonoBehaviour
{

	public Rigidbody legRigidBody;
	public LegStateIdentifier legStateIdentifier;
	public TouchAreaWorldProjector touchAreaWorldProjector;
	public AxialBlackHole axialBlackHole;
	public ConstantForce gravityForce;
	public ConstantForceDisabledOnImpact stompForce;
	public Transform saveAxialTargetPointToThisTransform;

	private bool _touching;

	private Vector3 _legStartPosition;
	public LegUpDownManager otherLegManager;

	public Rect viewportConstraints = new Rect (0.5f, 0f, 0.5f, 1f);

	public float switchToGravityOnAxialBHVelocityThreshold = 0.2f;

	public float stompViewportVelThreshold = -2f;

	void Start ()
	{
		axialBlackHole.enabled = false;
		gravityForce.enabled = true;
	}



	public override void DependentUpdate ()
	{

		if (touchAreaWorldProjector.touchArea.Active && !_touching && legStateIdentifier.CanLift) {

			// This leg takes the lift when the other touch is inactive or lower on screen, e.g.
			// other y 0.3 against this y 0.6.
			if (	!otherLegManager.touchAreaWorldProjector.touchArea.Active || 
				otherLegManager.touchAreaWorldProjector.touchArea.ViewportPositionCurrent.y < touchAreaWorldProjector.touchArea.ViewportPositionCurrent.y) {


				if (!otherLegManager._touching) {
					_legStartPosition = legRigidBody.position;
					_touching = true;
					axialBlackHole.enabled = true;
					gravityForce.enabled = false;
				} 
			} 


		}


		// Release: a world y speed below the threshold, -2 by default, counts as a stomp.
		if (!touchAreaWorldProjector.touchArea.Active && _touching) {
			_touching = false;
			if (touchAreaWorldProjector.WorldVelocityPerSec.y  < stompViewportVelThreshold) {
                stompForce.enabled = true;
			}
		}
       
		if (!_touching) {
			// Gravity returns only when the leg's upward speed drops to the threshold, so a
			// released leg can keep rising briefly.
			if (legRigidBody.velocity.y <= switchToGravityOnAxialBHVelocityThreshold) {
				axialBlackHole.enabled = false;
				gravityForce.enabled = true;
			}
		}

		if (_touching) {
			// The finger's world movement since the touch began, added to the leg's starting
			// position.
			Vector3 touchAreaDeltaToWorld = touchAreaWorldProjector.WorldPositionCurrent - touchAreaWorldProjector.WorldPositionFirst;
			Vector3 worldPoint = _legStartPosition + touchAreaDeltaToWorld;

			var viewportPoint = touchAreaWorldProjector.touchArea.viewportCamera.WorldToViewportPoint (worldPoint);
			// Clamping in viewport space keeps the target on the right half of the screen by
			// default.
			viewportPoint.x = Mathf.Clamp (viewportPoint.x, viewportConstraints.xMin, viewportConstraints.xMax);
			viewportPoint.y = Mathf.Clamp (viewportPoint.y, viewportConstraints.yMin, viewportConstraints.yMax);

			worldPoint = touchAreaWorldProjector.touchArea.viewportCamera.ViewportToWorldPoint (viewportPoint);
			saveAxialTargetPointToThisTransform.position = worldPoint;
		}







		// Keeps the projection depth equal to the leg's current distance from the camera.
		touchAreaWorldProjector.distanceToProject =  (touchAreaWorldProjector.touchArea.viewportCamera.transform.position - legRigidBody.transform.position).magnitude;

		base.DependentUpdate ();
	}
}
