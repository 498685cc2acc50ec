/// <summary>
/// Overwrites a global int record with NewValue, creating it if absent, then finishes.
/// </summary>
public class ChangeIntRecordTo : Performance
{
	public string Record;
	public int NewValue;
	
	public ChangeIntRecordTo ()
	{
	}

	public override float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(Record, NewValue);
		
		return timePassed;
	}

}
