/*
 * Each frame eases this camera toward the players' average position over one second, at z fixed to
 * -10.
 */
using UnityEngine;

public class IMFYCamera : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newPos =  new Vector3();
		for (int i = 0; i < ImForYouPlayer.AllPlayers.Count; i++) {
			newPos += ImForYouPlayer.AllPlayers[i].transform.position;
		}
		// With no players the sum stays zero, so the target is the origin.
		if (ImForYouPlayer.AllPlayers.Count > 0) {
			newPos /= ImForYouPlayer.AllPlayers.Count;
		}
		newPos.z = -10;
		iTween.MoveUpdate(gameObject, iTween.Hash("position", newPos, "time", 1f));
	}
}
