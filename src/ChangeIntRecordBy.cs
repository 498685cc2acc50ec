/// <summary>
/// Adds NewValue to a global int record, treating an unset record as 0, then finishes.
/// </summary>
public class ChangeIntRecordBy : Performance
{
	public string Record;
	public int NewValue;
	
	public ChangeIntRecordBy ()
	{
	}
	
	public override float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(Record, RecordsLibrary.GlobalValueOfInt(Record) + NewValue);
		
		return timePassed;
	}

}
