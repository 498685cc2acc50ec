/*
 * Loads SceneName through the legacy Application level calls, choosing additive or replacing and
 * async or blocking from two flags, then finishes.
 */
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
				// The returned async operation is not kept, so this performance does not wait for
				// loading.
				Application.LoadLevelAdditiveAsync(SceneName);
			}
			else
			{
				Application.LoadLevelAdditive(SceneName);
			}
		}
		else //not additive
		{
			if (Asynchronous)
			{
				Application.LoadLevelAsync(SceneName);
			}
			else
			{
				Application.LoadLevel(SceneName);
			}
		}
		
		return timePassed;
	}
}
