/*
 * Or over And's child list: true if any child is true, and also true when there are no children.
 */
using System.Collections.Generic;

public class Or : And
{
	public Or()
	{
	}

	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		bool result = true;
		
		if (Children.Count > 0)
		{
			result = Children[0].Evaluate(actors);
			
			for (int i = 1; i < Children.Count; ++i)
			{
				// Short-circuits, so later children are not evaluated after a true one.
				result = result || Children[i].Evaluate(actors);
			}
		}
		
		return result;
	}
}
