/*
 * Groups beats and acts as one of them: engaging picks the first child, in list order, whose
 * engage condition holds, and both Completed and Engage refer to that choice.
 * EvaluateEngageCondition must run before Engage, since _selectedBeat stays -1 until a child is
 * chosen and Engage throws otherwise. Dismissal is checked per child, and dismissed children are
 * destroyed and removed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A collection of beats.
/// </summary>
public class BeatCollection : BeatRoot {
	public List< BeatRoot > Beats = new List< BeatRoot >();
	/// <summary>
	/// -1 means no selection; it is reset at the start of every engage evaluation.
	/// </summary>
	private int _selectedBeat = -1;
	
	/// <summary>
	/// Gets a value indicating whether the selected beat of this <see cref="BeatCollection"/> is completed.
	/// </summary>
	/// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
	public override bool Completed {
		get {
			if( _selectedBeat >= 0 ) {
				return Beats[ _selectedBeat ].Completed;
			}

			// With no selection, the collection reports itself unfinished.
			return false;
		}
		set {
			throw new System.Exception( "What does it mean to set a beat collection to completed?" );
		}
	}

	public override void Engage() {
		if( _selectedBeat < 0 || _selectedBeat >= Beats.Count ) {
			throw new System.Exception( "Invalid beat! We should never engage without a valid selection." );
		}

		Lump.BeatLog( "Collection '" + this.gameObject.name + "' engaging '" + Beats[ _selectedBeat ].gameObject.name + "'." );

		Beats[ _selectedBeat ].Engage();
		Init( Beats[ _selectedBeat ].Actors );
	}
	
	public override bool EvaluateDismissCondition() {
		// Every child is checked each time; an empty collection, including one that had no
		// children to begin with, reports itself dismissed.
		for( int i = 0; i < Beats.Count; i++ ) {
			if( Beats[ i ].EvaluateDismissCondition() ) {
				Destroy( Beats[ i ].gameObject );
				Beats.RemoveAt( i );
				i--;
			}
		}

		return Beats.Count == 0;
	}

	public override bool EvaluateEngageCondition() {
		_selectedBeat = -1;

		// List order breaks ties: after EnsureChildrenAreCorrect sorts by name, if children "1. A"
		// and "2. B" are both ready, "1. A" is chosen.
		for( int i = 0; i < Beats.Count; i++ ) {
			if( Beats[ i ].EvaluateEngageCondition() ) {
				_selectedBeat = i;
				return true;
			}
		}

		return false;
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
		// Adds new child beats, then drops entries that are null or no longer direct children,
		// recurses into the rest and finally sorts by name.
		foreach( Transform child in transform ) {
			var foundBeat = child.gameObject.GetComponent< BeatRoot >();
			if( foundBeat != null && !Beats.Contains( foundBeat ) ) {
				Beats.Add( foundBeat );
			}
		}

		for( int i = 0; i < Beats.Count; i++ ) {
			if( Beats[ i ] == null || Beats[ i ].transform.parent != transform ) {
				Beats.RemoveAt( i );
				i--;
			} else {
				Beats[ i ].EnsureChildrenAreCorrect();
			}
		}

		Beats.Sort( new BeatSorterByName() );
	}
	
	public override void CorrectOwningEntity( Entity ourOwner ) {
		base.CorrectOwningEntity( ourOwner );

		foreach( var b in Beats ) {
			b.CorrectOwningEntity( ourOwner );
		}
	}

	/// <summary>
	/// Everything that can be in a collection is already a beat.
	/// Nothing needs to happen here.
	/// </summary>
	public override void GenerateMetaData() {

	}
}
