/*
 * An And that is false when it has no children, where plain And would yield true.
 */
using System.Collections.Generic;

public class AndDefaultFalse : And
{
	public AndDefaultFalse()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		if (Children.Count == 0)
		{
			return false;
		}
		
		return base.InternalEvaluate(actors);
	}
}
