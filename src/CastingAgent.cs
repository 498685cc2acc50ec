using UnityEngine;
using System;
using System.Collections.Generic;

//The CastingAgent is responsible for:
//1) Pulling all actors from memory that match the markup for each part
//2) Combining all the actors to create all the potential castings (providing no duplicates)
//3) Returning successively each casting that might work

public class CastingAgent
{
	private List<string> _actingEntities = new List<string>();
	
	private List<List<Guid>> _potentialActorsByRole = new List<List<Guid>>();
	private List<List<Guid>> _potentialCastCombinations = new List<List<Guid>>();
	private int _nextCast = 0;
	
	private Entity _owner;
	private Beat _callingBeat;
	
	public CastingAgent(List<string> actingEntities, Entity owner, Beat callingBeat)
	{
		this._actingEntities = actingEntities;
		this._owner = owner;
		this._callingBeat = callingBeat;
		
		Lump.CastingLog("Begin casting call. Owned by " + (owner != null ? owner.name : "(null)") + ", with " + actingEntities.Count + " actors.");
		
		for (int iter = 0; iter < _actingEntities.Count; ++iter)
		{
			_potentialActorsByRole.Add(GetAllPossibleActors(_actingEntities[iter]));
			
			Lump.CastingLog("Markup " + _actingEntities[iter] + " found " + _potentialActorsByRole[iter].Count + " results.");
		}
		
		Lump.CastingLog("Now generating combinations...");
		
		_potentialCastCombinations = FillOutAllActorCombinations(_potentialCastCombinations, 0);
		
		Lump.CastingLog("Total combinations generated: " + _potentialCastCombinations.Count);
	}
	
	public List<Guid> GetNextCast()
	{
		Lump.CastingLog("Looking at the next cast... (" + (_nextCast + 1) + " / " + _potentialCastCombinations.Count + ")");
		
		if (_nextCast < _potentialCastCombinations.Count)
		{
			for (int iter = 0; iter < _actingEntities.Count - 1; ++iter)
			{
				//clean up redundant castings - no need to check last line in this case - we'll go gameobject ID's minus one anyway
				for (int iter2 = iter + 1; iter2 < _actingEntities.Count; ++iter2)
				{
					if (_potentialCastCombinations[_nextCast][iter] == _potentialCastCombinations[_nextCast][iter2])
					{
						Lump.CastingLog("Actors " + _potentialCastCombinations[_nextCast][iter] + " and " + _potentialCastCombinations[_nextCast][iter2] + " are the same and we won't use this combination.");
						
						_nextCast += 1;
						return GetNextCast();
					}
				}
			}
			
			_nextCast += 1;			
			
			string allactors = "Selected cast by GO name: ";
			
			for (int iter = 0; iter < _potentialCastCombinations[_nextCast - 1].Count; ++iter)
			{
				allactors = allactors + iter + ") " + Entity.GetEntityByGuid(_potentialCastCombinations[_nextCast - 1][iter]).gameObject + ", ";
			}
			
			Lump.CastingLog(allactors);
			
			return _potentialCastCombinations[_nextCast - 1];
		}
		
		Lump.CastingLog("There are no cast combinations left.");
		
		return null;
	}
	
	//For now, we're just going to return evaluations that have all the markup's given,
	//and the relevant components. Their scripts will then decide if they actually can
	//play the role, so there's no point in filtering right now. Just get em all.
	private List<Guid> GetAllPossibleActors(string actingEntityMarkup)
	{
		List<Guid> result = new List<Guid>();
		
		if (actingEntityMarkup == "owner")
		{
			if (_owner == null)
			{
				throw new Exception("Trying to use owner in a cast but no owner is set: " + _callingBeat.name);
			}
			
			result.Add(_owner.guid);
		}
		else if (actingEntityMarkup.Contains("#"))
		{
			string tag = actingEntityMarkup.Replace("#", string.Empty);
			
			List<Guid> allWithTag = Entity.GetEntityGUIDsByTag(tag);
			
			result.AddRange(allWithTag);
		}
		else
		{
			result.Add(Entity.GetEntityGUIDByUniqueLabel(actingEntityMarkup));
		}
		
		return result;
	}
	
	private List<List<Guid>> FillOutAllActorCombinations(List<List<Guid>> castListSoFar, int currentRole)
	{
		Lump.CastingLog("Adding role " + (currentRole + 1) + " / " + _actingEntities.Count + " to the combination lists.");
		
		List<List<Guid>> result = new List<List<Guid>>();
					
		if (_potentialActorsByRole.Count == 0 && currentRole == 0) //no actors
		{
			result.Add(new List<Guid>()); //To encourage an error, rather than just skipping this beat's casting (check on getnextcast will handle 0 castable entities)
			
			return result; // return this for true (e.g. role 0 is empty - it's empty for this beat)
		}
		
		for (int iter = 0; iter < _potentialActorsByRole[currentRole].Count; ++iter)
		{
			Lump.CastingLog("Actor " + (iter + 1) + " / " + _potentialActorsByRole[currentRole].Count);
			
			if (currentRole == 0)
			{
				List<Guid> newActor = new List<Guid>();
				
				Lump.CastingLog("Starting list: " + Entity.GetEntityByGuid(_potentialActorsByRole[currentRole][iter]).gameObject.name);
				
				newActor.Add(_potentialActorsByRole[currentRole][iter]);
				
				result.Add(newActor);
			}
			else
			{
				//The fun part. Make new ones.
				List<List<Guid>> newCasts = new List<List<Guid>>();
				
				for (int castNum = 0; castNum < castListSoFar.Count; ++castNum)
				{
					newCasts.Add(new List<Guid>());
					
					for (int roleNum = 0; roleNum < castListSoFar[castNum].Count; ++roleNum)
					{
						newCasts[castNum].Add(castListSoFar[castNum][roleNum]);
					}
				}
				
				for (int castNum = 0; castNum < newCasts.Count; ++castNum)
				{
					newCasts[castNum].Add(_potentialActorsByRole[currentRole][iter]);
				}
				
				foreach(List<Guid> list in newCasts)
				{
					string debugList = "Expanded list: ";
					
					foreach(Guid guid in list)
					{
						debugList = debugList + Entity.GetEntityByGuid(guid).gameObject.name + ", ";
					}
					
					Lump.CastingLog(debugList);
				}
				
				result.AddRange(newCasts);
			}
		}
		
		currentRole += 1;
		
		if (currentRole != _actingEntities.Count)
		{
			return FillOutAllActorCombinations(result, currentRole);
		}
		
		return result;
	}
}
