/*
 * Runs one scene: it picks a cast of entities for named roles, engages when its entry conditions
 * hold, hands its sub-performance tree to Lump, and reports completion from a flattened list of
 * everything it plays. EvaluateEngageCondition leaves the accepted cast in _selectedActingCast and
 * _actingEntitiesByRole; it turns down an actor engaged in an unfinished beat unless that beat owns
 * this one, so a nested beat shares its owner's cast. Engage then reuses that state, so it must
 * follow a successful evaluation, and EvaluateDismissCondition also overwrites the same fields.
 * GenerateMetaData walks the performance graph, marks each node as owned by this beat and sorts it
 * into plain performances or nested beats, and Completed checks both lists.
 * EnsureChildrenAreCorrect rebuilds the expected child objects in the scene hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A Little Scene with Characters among other things.
/// </summary>
public class Beat : BeatRoot {
	public Condition engageCondition;
	public Condition dismissCondition;

	public Performance subPerformance;

	public List< string > actingEntities = new List< string >();
	public List< string > actingRoles     = new List< string >();

	/// <summary>
	/// Guids of the cast last tried or accepted, matched by index with actingRoles; null once a
	/// casting search runs out of candidates.
	/// </summary>
	private List< System.Guid > _selectedActingCast = null;

	/// <summary>
	/// Maps each role name to its entity for the current cast; it is rebuilt by
	/// GenerateActingEntitiesByRole and passed to conditions and to Lump.
	/// </summary>
	private Dictionary< string, Entity > _actingEntitiesByRole = null;

	/// <summary>
	/// Filled by GenerateMetaData; Completed needs every entry of both lists to be complete.
	/// </summary>
	private List< Performance > _metaPerformanceList = new List< Performance >();
	private List< Beat > _metaSubBeatList = new List< Beat >();

	/// <summary>
	/// Generates the meta data performances.
	/// When a beat is finished with all of its children we need to iterate
	/// through all of the Performances that will be played so that we have
	/// a list that we can verify at the begining of the Beat.
	/// </summary>
	public override void GenerateMetaData() {
		if( subPerformance is Beat ) {
			throw new System.Exception( "The root sub-performance of a beat is a beat. No no no." );
		}

		// Cleared first because this runs again on every Engage and every re-heap; without it,
		// entries would pile up across runs.
		_metaPerformanceList.Clear();
		_metaSubBeatList.Clear();

		_metaPerformanceList.AddRange( GetMetaDataAndSetOwningBeat( subPerformance ) );
	}

	/// <summary>
	/// Gets the meta data to generate the list of all performances played by this beat.
	/// </summary>
	/// <returns>The meta data.</returns>
	/// <param name="perf">Perf.</param>
	private List< Performance > GetMetaDataAndSetOwningBeat( Performance perf ) {
		List< Performance > listToReturn = new List< Performance >();

		// set the beat that the performance is owned by so that it can
		// check it's flags when asking if it's completed.
		perf.OwningBeat = this;

		// if it's another beat then we have to recurse into that beat because
		// not everything played in this beat is actually in this beat. (get it? :)
		if( perf is Beat ) {
			// A nested beat keeps its performances in its own lists, so only the beat itself is
			// recorded here, and its Completed covers them.
			Beat asBeat = (Beat)perf;
			asBeat.owningBeat = this;
			_metaSubBeatList.Add( asBeat );
			asBeat.GenerateMetaData();
		} else {
			listToReturn.Add( perf );
		}

		// in either case, you jump immediately to it's
		// next performances.
		foreach( var n in perf.Next ) {
			// Example: root A with Next [B, C], where B is a Beat and C is not, gives A, then
			// whatever B's Next chain yields, then C, while B goes into _metaSubBeatList.
			listToReturn.AddRange( GetMetaDataAndSetOwningBeat( n ) );
		}

		return listToReturn;
	}
	
	private void GenerateActingEntitiesByRole() {
		_actingEntitiesByRole = new Dictionary< string, Entity >();

		// Pairs role i with cast guid i, so the cast must not be longer than actingRoles; a
		// repeated role name would make Add throw, which VerifyRoles rules out.
		for( int i = 0; i < _selectedActingCast.Count; i++ ) {
			_actingEntitiesByRole.Add( actingRoles[ i ], Entity.GetEntityByGuid( _selectedActingCast[ i ] ) );
		}
	}

	// Having child performance be completed is only a selective check (there
	// may be instances in which one sub performance is in parallel with another
	// and continually looping). What we check here rather is the complete
	// list of performances and sub-beats to determine if the beat is completed.
	public override bool Completed {
		get {
			bool allComplete = true;

			// Every entry is checked with no early exit, and two empty lists give true. Example:
			// performances [done, not done] give false.
			foreach( var p in _metaPerformanceList ) {
				if( !p.Completed ) {
					allComplete = false;
				}
			}

			foreach( var b in _metaSubBeatList ) {
				if( !b.Completed ) {
					allComplete = false;
				}
			}

			return allComplete;
		}
		set {
			// Setting marks the whole sub-performance tree, so the getter sees the change only
			// through those performances' own Completed.
			subPerformance.SetCompletedRecursive( value );
		}
	}

	void Start() {

	}

	public override void Engage() {
		// Throws before any state changes if the role and entity counts differ or a role name
		// repeats.
		VerifyRoles();

		// we have to generate this reference again as performances have 
		// just been completed, rather than generating them fresh when they
		// start. We have to do this fresh per performance as well as the
		// actual performances may be made up of tons of other performances
		// which could be beats and therefore change per run.
		GenerateMetaData();

		// Uses _actingEntitiesByRole as left by the last successful EvaluateEngageCondition.
		EngageActors();
		Init( _actingEntitiesByRole );
		
		// Reset so a repeating beat starts its tree unfinished before Lump plays it with the role
		// map.
		subPerformance.SetCompletedRecursive( false );
		Lump.AddPerformance( subPerformance, _actingEntitiesByRole );
	}

	public override void SetCompletedRecursive( bool completeOrNot ) {
		subPerformance.SetCompletedRecursive( completeOrNot );

		base.SetCompletedRecursive( completeOrNot );
	}

	private void VerifyRoles() {
		if( actingRoles.Count != actingEntities.Count ) {
			throw new System.Exception( this.name + " Error: The number of acting entities is not equal to the number of roles." );
		}

		// Other shenanigans: Most basic is we want to make sure that there aren't two roles with the same
		// name. Other that occurs to me is that if we don't do the casting the same way each time it
		// could get confusing (e.g. we cast agents randomly or according to filters,
		// so next time we may have changed our state something else may have happened
		// somewhere that adds to the list of things we can cast in, leading us to
		// take a different casting the next time around).

		// Additionally, if you do something like make two roles that can take the same
		// entity, you'll always get the same entity in both (we can't verify this yet,
		// as we don't know which casting will be selected until we run it).

		for( int i = 0; i < actingRoles.Count - 1; i++ ) {
			// Compares every pair once; n roles take n(n-1)/2 checks, for example 3 for three
			// roles.
			for( int j = i + 1; j < actingRoles.Count; j++ ) {
				if( actingRoles[ i ] == actingRoles[ j ] ) {
					throw new System.Exception( this.name + " Error: Two roles have the name " + actingRoles[ i ] );
				}
			}
		}
	}

	private void EngageActors() {
		// we don't mind being interrupted, and thus take over
		// the engaged beat if there is none, if it's completed, or
		// if we are not owned by it.
		for( int i = 0; i < _actingEntitiesByRole.Count; i++ ) {
			// An entity stays with its current beat only while that beat is unfinished and this
			// beat sits beneath it in the owningBeat chain; otherwise this beat claims it.
			var oldBeat = _actingEntitiesByRole[ actingRoles[ i ] ].BeatEngagedIn;

			if( oldBeat == null || oldBeat.Completed || !OwnedAtSomeLevelBy( oldBeat ) ) {
				_actingEntitiesByRole[ actingRoles[ i ] ].BeatEngagedIn = this;
				Lump.CastingLog( "Engaging " + _actingEntitiesByRole[ actingRoles[ i ] ].name + " in role " + actingRoles[ i ] );
			}

		}
	}

	public override bool EvaluateEngageCondition() {
		// Candidates come from CastingAgent in its own order, and the first acceptable one wins.
		var ca = new CastingAgent( actingEntities, owningEntity, this );

		// for the purpose of engaging we only accept castings whose
		// entities are not engaged in not completed beats, other than our owners.
		while( ( _selectedActingCast = ca.GetNextCast() ) != null ) {
			bool goodCasting = true;

			for( int i = 0; i < _selectedActingCast.Count; i++ ) {
				var otherBeat = Entity.GetEntityByGuid( _selectedActingCast[ i ] ).BeatEngagedIn;

				if( otherBeat != null ) {
					// An actor rules out the cast if its beat is unfinished and does not own this
					// one.
					if( !( otherBeat.Completed || OwnedAtSomeLevelBy( otherBeat ) ) ) {
						goodCasting = false;
					}
				}
			}
			
			if( goodCasting ) {
				// The role map is built only for a cast that passed the actor check, so the engage
				// condition sees roles bound to those entities.
				GenerateActingEntitiesByRole();

				if( engageCondition != null ) {
					if( engageCondition.Evaluate( _actingEntitiesByRole ) ) {
						return true;
					}		
				} else {
					// With no engage condition, any acceptable cast engages at once.
					return true;
				}
				
			}
		}

		return false;
	}

	public override bool EvaluateDismissCondition() {
		Lump.CastingLog( "Evaluating dismiss condition (" + this.gameObject.name + ")..." );

		var ca = new CastingAgent( actingEntities, owningEntity, this );

		while( ( _selectedActingCast = ca.GetNextCast() ) != null ) {
				
			// With no dismiss condition this returns false on the first cast, so the beat is never
			// dismissed; with one, any cast that satisfies it dismisses the beat. No candidates at
			// all also gives false.
			if( dismissCondition != null ) {
				GenerateActingEntitiesByRole();

				if( dismissCondition.Evaluate( _actingEntitiesByRole ) ) {
					return true;
				}		
			} else {
				return false;
			}
		}
		return false;
	}

	public Performance GetSubPerformance() {
		return subPerformance;
	}

	/// <summary>
	/// Ensures the children are correct.
	/// </summary>
	/// <remarks>
	/// We have to manually ensure that children are correct
	/// because it doesn't work to simply have an attribute in the
	///  script to have the children created.
	/// </remarks>
	public override void EnsureChildrenAreCorrect() {
		// References to objects that are not direct children are dropped, so they are found again
		// or recreated below.
		if( subPerformance != null && subPerformance.transform.parent != gameObject.transform ) {
			subPerformance = null;
		}
		if( engageCondition != null && engageCondition.transform.parent != gameObject.transform ) {
			engageCondition = null;
		}

		// Adopts the first child carrying each component; a child Beat also counts as a
		// Performance, and GenerateMetaData rejects one as the root.
		foreach( Transform child in transform ) {
			var foundEngageCondition = child.gameObject.GetComponent< Condition >();
			var foundPerformance     = child.gameObject.GetComponent< Performance >();

			if( foundEngageCondition != null && engageCondition == null ) {
				engageCondition = foundEngageCondition;
			}
			if( foundPerformance != null && subPerformance == null ) {
				subPerformance = foundPerformance;
			}
		}

		if( engageCondition != null ) {
			engageCondition.EnsureChildrenAreCorrect();
		} else {
			// Placeholder children are numbered so their names sort in role order; And is the
			// default engage condition and AndDefaultFalse the default dismiss condition.
			GameObject condition = new GameObject( "1. Engage Conditions" );
			engageCondition = (And)condition.AddComponent( typeof( And ) );
			condition.transform.parent = gameObject.transform;
		}

		// Unity's bool conversion is false for a null or destroyed object, so either case leads to
		// a new default.
		if( dismissCondition ) {
			dismissCondition.EnsureChildrenAreCorrect();
		} else {
			GameObject condition = new GameObject( "2. Dismiss Conditions" );
			dismissCondition = (AndDefaultFalse)condition.AddComponent( typeof( AndDefaultFalse ) );
			condition.transform.parent = gameObject.transform;
		}

		if( subPerformance != null ) {
			subPerformance.EnsureChildrenAreCorrect();
		} else {
			GameObject performance = new GameObject( "3. Sub-Performances" );
			subPerformance = (Performance)performance.AddComponent( typeof( Performance ) );
			performance.transform.parent = gameObject.transform;
		}

		// A beat always ends up with at least one Next performance, created empty if there is
		// none.
		if( Next.Count == 0 ) {
			GameObject nextPerformance = new GameObject( "4. Next Performances" );
			var nperf = (Performance)nextPerformance.AddComponent( typeof( Performance ) );
			Next.Add( nperf );
			
			nextPerformance.transform.parent = gameObject.transform;

		} else {
			// Entries whose object is not a direct child are removed; i steps back so the entry
			// that shifts into place is not skipped.
			for( int i = 0; i < Next.Count; i++ ) {
				if( Next[ i ].transform.parent != transform ) {
					Next.RemoveAt( i );
					i--;
				} else {
					Next[ i ].EnsureChildrenAreCorrect();
				}
			}
		}
	}
}
