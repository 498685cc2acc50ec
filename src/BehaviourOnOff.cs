/*
 * Turns on or off a MonoBehaviour, found by type name on owningGameObject, then finishes in the
 * same update.
 */
using UnityEngine;

public class BehaviourOnOff : Performance
{
	public GameObject owningGameObject;
	public string ComponentName;
	public bool Enable;
	
	public BehaviourOnOff ()
	{
	}
	
	public override float LumpUpdate(float timePassed)
	{
		MonoBehaviour mono = (MonoBehaviour)owningGameObject.GetComponent(ComponentName);
		
		mono.enabled = Enable;
		
		return timePassed;
	}
}
