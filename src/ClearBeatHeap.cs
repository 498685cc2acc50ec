/// <summary>
/// Empties the active Lump's beat heap, then finishes within the same update.
/// </summary>
public class ClearBeatHeap : Performance
{
	public ClearBeatHeap()
	{
	}

	public override float LumpUpdate(float timePassed)
	{
		Lump.ClearAllBeatsFromHeap();
		
		return timePassed;
	}
}
