using UnityEngine;

// Projects the touch area's press into the world, distanceToProject in front of its camera.
public class TouchAreaWorldProjector : DependentMonoBehaviour {

	public TouchArea touchArea;

	public float distanceToProject = 10f;

	private bool _wasActive;
	private Vector3 _worldPositionFirst;
	private Vector3 _worldPositionCurrent;
	private Vector3 _worldVelocityPerSec;

	public Vector3 WorldPositionFirst
	{
		get { return _worldPositionFirst; }
	}

	public Vector3 WorldPositionCurrent
	{
		get { return _worldPositionCurrent; }
	}

	// Kept after release, so that the last movement of a press can be judged.
	public Vector3 WorldVelocityPerSec
	{
		get { return _worldVelocityPerSec; }
	}

	public override void DependentUpdate ()
	{
		if (touchArea.Active) {
			Vector3 previous = _worldPositionCurrent;
			_worldPositionFirst = Project (touchArea.ViewportPositionFirst);
			_worldPositionCurrent = Project (touchArea.ViewportPositionCurrent);
			_worldVelocityPerSec = _wasActive ? (_worldPositionCurrent - previous) / Time.deltaTime : Vector3.zero;
		}
		_wasActive = touchArea.Active;

		base.DependentUpdate ();
	}

	Vector3 Project (Vector2 viewportPosition)
	{
		return touchArea.viewportCamera.ViewportToWorldPoint (new Vector3 (viewportPosition.x, viewportPosition.y, distanceToProject));
	}
}
