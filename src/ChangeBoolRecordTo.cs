/// <summary>
/// Writes NewValue into the global bool record RecordName as 1 or 0, then finishes.
/// </summary>
public class ChangeBoolRecordTo : Performance
{
	public string RecordName;
	
	public bool NewValue;
	
	public ChangeBoolRecordTo()
	{
	}

	public override float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(RecordName, NewValue);
		
		return timePassed;
	}
}
