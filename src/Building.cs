/*
 * While playing, each frame captures any uncaptured Innocent within a flat radius of the building
 * into its captives list. Once the linked FrozenGroup is disabled, it releases every captive and
 * disables itself. Gizmos draw the capture radius in the editor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Running in edit mode lets the editor call Update, so the capture logic is gated on
/// Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class Building : MonoBehaviour {

	public FrozenGroup frozenGroup;

	public float radius = 2;

	public List<Innocent> captives = new List<Innocent>();

	public Vector3 RandomWalkPoint()
	{
		Vector2 randomDisplacement = UnityEngine.Random.insideUnitCircle * radius;
		return transform.position + new Vector3(randomDisplacement.x, 0, randomDisplacement.y);
	}
	
	void Update () {
		
		// Check then set innocents being trapped in
		if (Application.isPlaying) {
			for(int i = 0; i < Innocent.innocents.Count; i++) {
				// Innocents already held by any building are skipped, so another building cannot
				// take them.
				if (Innocent.innocents[i].trappedInBuilding == null) {
					Vector3 dist = Innocent.innocents[i].transform.position - transform.position;
					// Height is ignored, so the test is a circle on the ground; e.g. offset (1, 5,
					// 1) has flat length about 1.41 and is inside radius 2.
					dist.y = 0;
					if (dist.magnitude <= radius) {
						Innocent.innocents[i].trappedInBuilding = this;
						captives.Add(Innocent.innocents[i]);
					}
				}
			}
			
			// Release set innocents, and disable building if frozen group finished
			if (!frozenGroup.enabled) {
				foreach(Innocent innocent in captives) {
					// Clearing each captive's reference lets other buildings capture them again.
					innocent.trappedInBuilding = null;
				}
				captives.Clear();
				// Disabling stops Update, so no captures happen after the release.
				enabled = false;
				return;
			}
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = new Color (1, 0.8f, 0.1f, 1);
		
		Gizmos.DrawWireSphere(this.transform.position, radius);
	}
}
