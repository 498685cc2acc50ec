/*
 * Spawns PrefabToInstantiate at Location's position and rotation, or with the prefab's own
 * placement when Location is unset, then finishes.
 */
using UnityEngine;

public class Instantiate : Performance
{
	public GameObject PrefabToInstantiate;
	public Transform Location;
	
	public Instantiate ()
	{
	}
	
	public override float LumpUpdate (float timePassed)
	{
		if (Location != null)
		{
			GameObject.Instantiate(PrefabToInstantiate, Location.position, Location.rotation);
		}
		else
		{
			GameObject.Instantiate(PrefabToInstantiate);
		}
		
		return timePassed;
	}
}
