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
			timeRemaining = _currentPerformances[iter].LumpUpdate(timePassed);
			
			if (timeRemaining >= 0)
			{
				Lump.PerformanceLog("Performance ended: " + _currentPerformances[iter]);
				_currentPerformances[iter].Completed = true;
				
				//add the next performances to the manager
				foreach (Performance next in _currentPerformances[iter].Next)
				{
					Lump.AddPerformance(next, _currentPerformances[iter].Actors);
				}
				
				_currentPerformances.RemoveAt(iter);
				
				--iter;
			}
		}
		
		return timeRemaining;
	}
}
