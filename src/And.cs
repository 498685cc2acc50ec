using System.Collections.Generic;
using System;

public class And : Condition
{
	public List<Condition> Children = new List<Condition>();
	
	public And()
	{
	}
		
	public override void Start()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		bool result = true;
		
		for (int i = 0; i < Children.Count; ++i)
		{
			result = result && Children[i].Evaluate(actors);
		}
		
		return result;
	}
	
	public override void EnsureChildrenAreCorrect()
	{
		//add my children
		foreach (UnityEngine.Transform child in this.transform)
		{
			Condition condition = child.gameObject.GetComponent<Condition>();
			
			if (condition != null && Children.Contains(condition) == false)
			{
				Children.Add(condition);
			}
		}
		
		//remove extra children, then ask each child the same
		for (int i = 0; i < Children.Count; ++i)
		{
			if (Children[i] == null) //in my experience, it would be bad in this case to delete them
			{
				Children.RemoveAt(i);
				
				--i;
			}
			else if (Children[i].transform.parent != this.transform)
			{
				Children.RemoveAt(i);
				
				--i;
			}
			else
			{
				Children[i].EnsureChildrenAreCorrect();
			}
		}
	}
}
