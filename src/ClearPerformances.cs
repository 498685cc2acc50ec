/// <summary>
/// Drops every running performance from the active Lump, then reports itself finished.
/// </summary>
public class ClearPerformances : Performance
{
	public ClearPerformances ()
	{
	}
	
	public override float LumpUpdate(float timePassed)
	{
		Lump.ClearAllPerformances();
		
		return timePassed;
	}
}
