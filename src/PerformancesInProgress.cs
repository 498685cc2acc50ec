/*
 * Condition comparing the active Lump's count of running performances with Value through
 * EvaluationType; an unrecognised EvaluationType yields false.
 */
using System.Collections.Generic;

public class PerformancesInProgress : Condition
{
	public IntEvalType EvaluationType;
	public int Value;
	
	public PerformancesInProgress ()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		// Each branch reads the live count, which throws when no Lump is active.
		switch (EvaluationType)
		{
		case IntEvalType.Equal:
			return Lump.NumberOfPerformancesUnderway == Value;
				
		case IntEvalType.GreaterThan:
			return Lump.NumberOfPerformancesUnderway > Value;
				
		case IntEvalType.LessThan:
			return Lump.NumberOfPerformancesUnderway < Value;
				
		case IntEvalType.GreaterThanOrEqual:
			return Lump.NumberOfPerformancesUnderway >= Value;
				
		case IntEvalType.LessThanOrEqual:
			return Lump.NumberOfPerformancesUnderway <= Value;
				
		default:
			return false;
		}
	}
}
