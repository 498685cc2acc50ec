using UnityEngine;
using System;
using System.Collections.Generic;

public class Innocent : MonoBehaviour {

	public static List<Innocent> innocents = new List<Innocent>();

	public Building trappedInBuilding;
	
	// Core event functions

	// Use this for initialization
	void Start () {
		
		if (!innocents.Contains (this)) {
			innocents.Add (this);
		}
	}
	
	void OnDestroy () {
		innocents.Remove (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
