/*
 * Scene-wide coordinator: the first Lump to start becomes the static active instance, and static
 * methods route beats to its BeatManager and performances to its PerformanceManager, both advanced
 * every frame. Static accessors call VerifyLump and throw when no Lump is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Lump : MonoBehaviour 
{
	public BeatRoot openingBeat;
	
	private static Lump _activeLump;
	
	public bool showBeatLog = true;
	public bool showPerformanceLog = true;
	public bool showCastingLog = true;
	
	protected BeatManager beatManager = new BeatManager();
	protected PerformanceManager performanceManager = new PerformanceManager();
	
	public static bool IsInitialised
	{
		get
		{
			return _activeLump != null;
		}
	}
	
	public static void AddBeatToHeap(BeatRoot beat)
	{
		VerifyLump();
		
		_activeLump.beatManager.AddBeatToHeap(beat);
	}
	
	public static void AddPerformance(Performance perf, Dictionary<string, Entity> actors)
	{
		VerifyLump();
		
		// A Beat passed as a performance goes onto the beat heap instead, and the actors are not
		// passed along.
		if (perf is Beat)
		{
			AddBeatToHeap((Beat)perf);
		}
		else
		{
			_activeLump.performanceManager.AddPerformance(perf, actors);
		}
	}
	
	public static int NumberOfBeatsInHeap
	{
		get
		{
			VerifyLump();
			
			return _activeLump.beatManager.NumberOfBeatsOnHeap;
		}
	}
	
	public static int NumberOfPerformancesUnderway
	{
		get
		{
			VerifyLump();
			
			return _activeLump.performanceManager.NumberOfPerformances;
		}
	}
	
	public static void ClearAllBeatsFromHeap()
	{
		VerifyLump();
		
		_activeLump.beatManager.ClearAllBeatsFromHeap();
	}
		
	public static void ClearAllPerformances()
	{
		VerifyLump();
		
		_activeLump.performanceManager.ClearAllPerformances();
	}
	
	/// <summary>
	/// The log methods skip VerifyLump and read _activeLump directly, so they need an active Lump.
	/// </summary>
	public static void BeatLog(string message)
	{
		if (_activeLump.showBeatLog)
		{
			MonoBehaviour.print(message);
		}
	}
	
	public static void PerformanceLog(string message)
	{
		if (_activeLump.showPerformanceLog)
		{
			MonoBehaviour.print(message);
		}
	}
	
	public static void CastingLog(string message)
	{
		if (_activeLump.showCastingLog)
		{
			MonoBehaviour.print(message);
		}
	}
	
	private static void VerifyLump()
	{
		if (_activeLump == null)
		{
			throw new Exception("No Lump has been added to the game. Add a Lump, you lump!");
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		//only one lump - that's fair enough, to ensure they don't double up
		if (_activeLump != null)
		{
			// A later Lump deactivates its own object and children, yet still falls through and
			// queues its openingBeat on the active Lump.
			this.gameObject.SetActiveRecursively(false);
		}
		else
		{
			_activeLump = this;
		}
		
		if (openingBeat != null)
		{
			_activeLump.beatManager.AddBeatToHeap(openingBeat);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		float timePassed = Time.deltaTime;
		
		// Beats update before performances each frame, and both get the same elapsed time.
		beatManager.Update(timePassed);
		
		performanceManager.Update(timePassed);
	}
}
