/*
 * Base step of a sequence: PerformanceManager calls Init with the cast actors, then LumpUpdate
 * each frame until it returns a non-negative value, then starts every Performance in Next with the
 * same actors. EnsureChildrenAreCorrect builds Next from the child transforms.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Performance : MonoBehaviour
{
	bool _completed;
	
	public List<Performance> Next = new List<Performance>();
	
	private Beat _owningBeat;
	
	private Dictionary<string, Entity> _actors;
	
	public Performance()
	{
	}
	
	public virtual bool Completed
	{
		get
		{
			return _completed;
		}
		
		set
		{
			_completed = value;
		}
	}
	
	public Beat OwningBeat
	{
		get
		{
			return _owningBeat;
		}
		
		set
		{
			_owningBeat = value;
		}
	}
	
	public Dictionary<string, Entity> Actors
	{
		get
		{
			return _actors;
		}
	}
	
	public virtual float LumpUpdate(float timePassed)
	{
		// The base returns 0, which the manager reads as finished on the first update.
		return 0;
	}
	
	public virtual void Init(Dictionary<string, Entity> actors)
	{
		_actors = actors;
	}
	
	/// <summary>
	/// Marks this step and every step reachable through Next.
	/// </summary>
	public virtual void SetCompletedRecursive(bool completeOrNot)
	{
		_completed = completeOrNot;
		
		for (int iter = 0; iter < Next.Count; ++iter)
		{
			Next[iter].SetCompletedRecursive(completeOrNot);
		}
	}
	
	public virtual void EnsureChildrenAreCorrect()
	{
		if (this.Next == null)
		{
			throw new Exception("Argh! Next is null. How can this be? " + gameObject.name);
		}
		
		//add my children
		foreach (Transform child in this.transform)
		{
			Performance performance = child.gameObject.GetComponent<Performance>();
			
			// The Contains check keeps repeated calls from adding a child twice.
			if (performance != null && Next.Contains(performance) == false)
			{
				Next.Add(performance);
			}
		}
		
		//remove extra children, then ask each child the same
		for (int i = 0; i < Next.Count; ++i)
		{
			// Entries whose object is gone or which were moved to another parent are dropped; --i
			// revisits the index that shifted down.
			if (Next[i] == null || Next[i].transform.parent != this.transform) //in my experience, it would be bad in this case to delete them
			{
				Next.RemoveAt(i);
				
				--i;
			}
			else
			{
				Next[i].EnsureChildrenAreCorrect();
			}
		}
	}
}
