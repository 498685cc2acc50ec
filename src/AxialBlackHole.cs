using UnityEngine;

// While enabled, draws the Rigidbody on its object toward the target, faster the further it is.
public class AxialBlackHole : MonoBehaviour {

	public Transform target;

	public float pull = 5f;

	void FixedUpdate ()
	{
		Rigidbody body = GetComponent<Rigidbody> ();
		body.velocity = (target.position - body.position) * pull;
	}
}
