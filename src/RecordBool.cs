/*
 * True only when the global record holds exactly 1; unset records read 0, so false.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordBool : Condition
{
	public string RecordName;
	
	public RecordBool()
	{
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
	{
		return RecordsLibrary.GlobalValueOfBool(RecordName);
	}
}
