/*
 * Each frame turns the held direction keys into a target point a fixed distance from a
 * SimpleMover, so the mover keeps moving while keys are held.
 */
using UnityEngine;

public class IFYKeyMover : MonoBehaviour {

	public SimpleMover simpleMover;

	public KeyCode upKey = KeyCode.W;
	public KeyCode downKey = KeyCode.S;
	public KeyCode leftKey = KeyCode.A;
	public KeyCode rightKey = KeyCode.D;

	public float projectionDistance = 1.5f;

	void Update () {
		
		Vector3 dir = new Vector3 ();
		
		if (Input.GetKey (upKey))
		{
			dir.y++;
		}
		if (Input.GetKey (downKey))
		{
			dir.y--;
		}
		if (Input.GetKey (leftKey))
		{
			dir.x--;
		}
		if (Input.GetKey (rightKey))
		{
			dir.x++;
		}

		// Normalising keeps diagonals at projectionDistance; opposite keys cancel, and with no
		// keys the target is the mover's own position.
		simpleMover.TargetMovePoint = simpleMover.transform.position + dir.normalized * projectionDistance;
	}
}
