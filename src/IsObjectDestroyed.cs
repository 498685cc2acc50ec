/*
 * True once ObjectToMonitor is destroyed or unset, through Unity's overloaded null comparison.
 */
using System.Collections.Generic;

public class IsObjectDestroyed : Condition
{
	public UnityEngine.GameObject ObjectToMonitor;
	
	public IsObjectDestroyed ()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		return ObjectToMonitor == null;
	}
}
