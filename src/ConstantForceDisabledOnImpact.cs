using UnityEngine;

// While enabled, pushes the Rigidbody on its object; the first impact switches it off.
public class ConstantForceDisabledOnImpact : MonoBehaviour {

	public Vector3 force;

	void FixedUpdate ()
	{
		GetComponent<Rigidbody> ().AddForce (force);
	}

	void OnCollisionEnter ()
	{
		enabled = false;
	}
}
