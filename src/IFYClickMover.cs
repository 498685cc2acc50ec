/*
 * While the left mouse button is held, steers a SimpleMover toward the cursor; on release it can
 * stop the mover by targeting its own position.
 */
using UnityEngine;

public class IFYClickMover : MonoBehaviour {
	
	public SimpleMover simpleMover;
	
	public bool stopMovingOnRelease = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton (0)) {
			// The screen point is placed 10 units in front of the camera for conversion, then z is
			// flattened to 0.
			Vector3 mousePosition = Input.mousePosition + Vector3.forward * 10;
			Vector3 worldMousePosition = Camera.main.camera.ScreenToWorldPoint (mousePosition);
			worldMousePosition.z = 0;
			simpleMover.TargetMovePoint = worldMousePosition;
			
		} else if (stopMovingOnRelease) {
			simpleMover.TargetMovePoint = simpleMover.transform.position;
		}
	}
}
