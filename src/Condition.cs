/*
 * Base condition component: subclasses override InternalEvaluate, and Evaluate inverts that result
 * when Not is set.
 */
using System.Collections.Generic;

public class Condition : UnityEngine.MonoBehaviour
{
	public bool Not = false;
	
	public Condition ()
	{
	}
		
	public virtual void Start()
	{
	}
	
	public bool Evaluate(Dictionary<string, Entity> actors)
	{	
		return Not ? !InternalEvaluate(actors) : InternalEvaluate(actors);
	}
	
	protected virtual bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		// The base test is false, so a bare Condition with Not set yields true.
		return false;
	}
	
	public virtual void EnsureChildrenAreCorrect()
	{
		//do nothing
	}
}
