/*
 * Destroys ObjectToDestroy, first spawning ReplacementPrefab at its position and rotation when
 * set; does nothing if the object is unset.
 */
using UnityEngine;

public class DestroyObject : Performance
{
	public GameObject ObjectToDestroy;
	
	public GameObject ReplacementPrefab;
	
	public DestroyObject()
	{
		//do nothing
	}
	
	public override float LumpUpdate(float timePassed)
	{
		if (ObjectToDestroy != null)
		{
			if (ReplacementPrefab != null)
			{
				// Spawned before Destroy, while the object's transform can still be read.
				GameObject.Instantiate(ReplacementPrefab, ObjectToDestroy.transform.position, ObjectToDestroy.transform.rotation);
			}
			
			GameObject.Destroy(ObjectToDestroy);
		}
		
		return timePassed;
	}
}
