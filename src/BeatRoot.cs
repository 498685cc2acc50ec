/*
 * Common base for single beats and collections. It extends Performance with repeat and ownership
 * fields and the three calls the manager drives in order: dismiss check, engage check, then
 * Engage.
 */
using UnityEngine;

/// <summary>
/// Beat root.
/// </summary>
/// <description>
/// Beats are collections of characters and performances that run in concert over
/// a period of time. They generally reference Characters and have "Roles" that
/// get filled by Actual Characters.
/// </description>
[ExecuteInEditMode]
public abstract class BeatRoot : Performance {
	public bool repeat;
	public Entity owningEntity;
	public BeatRoot owningBeat;

	public abstract bool EvaluateDismissCondition();
	public abstract bool EvaluateEngageCondition();
	public abstract void Engage();

	/// <summary>
	/// Generates the meta data.
	/// 
	/// A beat needs to generate the list of total performances that it
	/// is going to perform so that it can assure that it's due diligence
	/// is complete when it comes to checking if it's done. This is
	/// necessary especially when things like random performances are
	/// used to get rid of c# InvalidOperation Exceptions when enumerating
	/// and selecting random CastingScenarios. It's not clear to me that
	/// this is not just a Mono bug, because CastingScenarios are just
	/// IEnumerators.
	/// </summary>
	public abstract void GenerateMetaData();
	
	/// <summary>
	/// Lump never steps beats; this always throws.
	/// </summary>
	public override float LumpUpdate( float timePassed ) {
		throw new System.Exception( "Beats do not have LumpUpdates yet." );
	}
	
	public virtual void Update() {
		if( !Application.isPlaying ) {
			EnsureChildrenAreCorrect();
		}
	}

	public virtual void CorrectOwningEntity( Entity ourOwner ) {
		this.owningEntity = ourOwner;
	}

	/// <summary>
	/// Walks up the owningBeat chain and returns true if possibleParent is the direct owner or any
	/// ancestor. A null argument matches the top of any chain, since the top beat's owner is null.
	/// </summary>
	public bool OwnedAtSomeLevelBy( BeatRoot possibleParent ) {
		if( owningBeat == possibleParent ) {
			return true;
		}
		if( owningBeat != null && owningBeat.OwnedAtSomeLevelBy( possibleParent ) ) {
			return true;
		}
		return false;
	}
}
