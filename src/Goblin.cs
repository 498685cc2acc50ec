/*
 * Ensures the goblin has a home base, creating an empty object at its starting position when none
 * is assigned.
 */
using UnityEngine;

public class Goblin : MonoBehaviour {

	public Transform homeBase;

	// Core event functions

	void Start()
	{
		if (homeBase == null) {
			GameObject temp = new GameObject ("Automatically Generated Home Base");
			temp.transform.position = transform.position;
			homeBase = temp.transform;
		}
	}
}
