using UnityEngine;

public class OpenScene : Performance
{
	public string SceneName;
	public bool Additive = true;
	public bool Asynchronous = true;
	
	public OpenScene()
	{
	}
	
	public override float LumpUpdate(float timePassed)
	{
		if (Additive)
		{
			if (Asynchronous)
			{
				UnityEngine.Application.LoadLevelAdditiveAsync(SceneName);
			}
			else
			{
				UnityEngine.Application.LoadLevelAdditive(SceneName);
			}
		}
		else //not additive
		{
			if (Asynchronous)
			{
				UnityEngine.Application.LoadLevelAsync(SceneName);
			}
			else
			{
				UnityEngine.Application.LoadLevel(SceneName);
			}
		}
		
		return timePassed;
	}
}
