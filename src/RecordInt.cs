/*
 * Condition comparing a global int record with Value through EvaluationType; an unrecognised
 * EvaluationType yields false.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordInt : Condition
{
	public string RecordName;
	public IntEvalType EvaluationType;
	public int Value;
	
	public RecordInt()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		switch (EvaluationType)
		{
		case IntEvalType.Equal:
			// Unset records read as 0, so LessThan with Value 1 is true before anything is
			// written.
			return RecordsLibrary.GlobalValueOfInt(RecordName) == Value;
				
		case IntEvalType.GreaterThan:
			return RecordsLibrary.GlobalValueOfInt(RecordName) > Value;
				
		case IntEvalType.LessThan:
			return RecordsLibrary.GlobalValueOfInt(RecordName) < Value;
				
		case IntEvalType.GreaterThanOrEqual:
			return RecordsLibrary.GlobalValueOfInt(RecordName) >= Value;
				
		case IntEvalType.LessThanOrEqual:
			return RecordsLibrary.GlobalValueOfInt(RecordName) <= Value;
				
		default:
			return false;
		}
	}
}
