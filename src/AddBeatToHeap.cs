/// <summary>
/// Pushes beatToAdd, if set, onto the active Lump's heap and finishes immediately.
/// </summary>
public class AddBeatToHeap : Performance
{
	public BeatRoot beatToAdd;
	
	public AddBeatToHeap ()
	{
	}

	public override float LumpUpdate(float timePassed)
	{
		if (beatToAdd != null)
		{
			Lump.AddBeatToHeap(beatToAdd);
		}
		
		return timePassed;
	}
}
