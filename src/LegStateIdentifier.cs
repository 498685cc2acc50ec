using UnityEngine;

// A leg can be lifted while it touches something.
public class LegStateIdentifier : MonoBehaviour {

	private bool _canLift;

	public bool CanLift
	{
		get { return _canLift; }
	}

	void OnCollisionEnter ()
	{
		_canLift = true;
	}

	void OnCollisionExit ()
	{
		_canLift = false;
	}
}
