/*
 * Condition that compares the active Lump's count of heaped beats with Value using EvaluationType;
 * an unrecognised EvaluationType yields false.
 */
using System.Collections.Generic;

public class BeatsInHeap : Condition
{
	public IntEvalType EvaluationType;
	public int Value;
	
	public BeatsInHeap ()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		// Each case reads the count from Lump, which throws when no Lump is active.
		switch (EvaluationType)
		{
		case IntEvalType.Equal:
			return Lump.NumberOfBeatsInHeap == Value;
				
		case IntEvalType.GreaterThan:
			return Lump.NumberOfBeatsInHeap > Value;
				
		case IntEvalType.LessThan:
			return Lump.NumberOfBeatsInHeap < Value;
				
		case IntEvalType.GreaterThanOrEqual:
			return Lump.NumberOfBeatsInHeap >= Value;
				
		case IntEvalType.LessThanOrEqual:
			return Lump.NumberOfBeatsInHeap <= Value;
				
		default:
			return false;
		}
	}
}
