/// <summary>
/// Flips a global bool record; an unset record reads false, so it becomes true.
/// </summary>
public class ChangeBoolRecordToggle : Performance
{
	public string Record;
	
	public ChangeBoolRecordToggle ()
	{
	}
	
	public override float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(Record, !RecordsLibrary.GlobalValueOfBool(Record));
		
		return timePassed;
	}
}
