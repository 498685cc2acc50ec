/*
 * Each frame, after other updates, turns the object toward the main camera, keeping its up along
 * the axis when axis mode is on.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
    public bool useAxis = true;
	public Vector3 axis = Vector3.up;
	
    void LateUpdate()
    {
        Vector3 globalAxis = Vector3.zero;
        if (useAxis) {
            globalAxis = Camera.main.transform.position - (transform.position);
            // Removing the along-axis offset leaves only rotation about the axis.
            globalAxis = Vector3.Project(globalAxis, axis);
        }
		transform.LookAt(Camera.main.transform.position - globalAxis, axis);
	}
}
