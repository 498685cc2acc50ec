/*
 * Holds running performances and advances them each frame; one that returns a non-negative time is
 * marked completed, has its Next performances added with its actors, and is removed.
 */
using System.Collections.Generic;

public class PerformanceManager
{
	private List<Performance> _currentPerformances = new List<Performance>();
	
	public int NumberOfPerformances
	{
		get
		{
			return _currentPerformances.Count;
		}
	}
	
	public void ClearAllPerformances()
	{
		_currentPerformances.Clear();
	}
	
	public void AddPerformance(Performance performance, Dictionary<string, Entity> actors)
	{
		performance.Init(actors);
		
		_currentPerformances.Add(performance);
		
		Lump.PerformanceLog("Performance added: " + performance);
	}
		
	public float Update(float timePassed)
	{
		float timeRemaining = timePassed;
		
		for (int iter = 0; iter < _currentPerformances.Count; ++iter)
		{
			Performance performance = _currentPerformances[iter];
			
			// Every performance gets the full frame time; the leftover it returns is not handed to
			// its successors.
			timeRemaining = performance.LumpUpdate(timePassed);
			
			if (timeRemaining >= 0)
			{
				Lump.PerformanceLog("Performance ended: " + performance);
				performance.Completed = true;
				
				//add the next performances to the manager
				foreach (Performance next in performance.Next)
				{
					// Successors go through the active Lump; when that Lump owns this manager they
					// are appended and updated later in this same pass.
					Lump.AddPerformance(next, performance.Actors);
				}
				
				//the performance may have cleared the list
				_currentPerformances.Remove(performance);
				
				--iter;
			}
		}
		
		// Holds the last performance's result, or timePassed when the list was empty.
		return timeRemaining;
	}
}
