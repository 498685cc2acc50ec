/*
 * Keeps waiting beats on a heap and engaged beats in a second list, and moves them along on each
 * Update. A waiting beat is removed when destroyed or dismissed, or moved to the engaged list when
 * its engage condition holds; dismissal is checked first. When an engaged beat completes, its Next
 * performances go to Lump with its actors, and a repeating beat goes back on the heap with fresh
 * metadata.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeatManager {
	private List< BeatRoot > _beatHeap    = new List< BeatRoot >();
	private List< BeatRoot > _beatsEngaged = new List< BeatRoot >();
	
	/// <summary>
	/// Gets the number of beats on heap.
	/// </summary>
	/// <value>The number of beats on the heap.</value>
	public int NumberOfBeatsOnHeap {
		get { return _beatHeap.Count; }
	}

	/// <summary>
	/// Clears all beats from heap.
	/// </summary>
	public void ClearAllBeatsFromHeap() {
		// Only waiting beats are dropped; engaged beats still finish and may re-heap if they
		// repeat.
		_beatHeap.Clear();
	}
	
	/// <summary>
	/// Adds a beat to the heap so that it can be played when it's dismiss/engage
	/// conditions are met.
	/// </summary>
	/// <param name="beat">Beat.</param>
	public void AddBeatToHeap( BeatRoot beat ) {
		// Metadata is built before queuing so Completed has lists to check.
		beat.GenerateMetaData();
		
		_beatHeap.Add( beat );
		Lump.BeatLog( "Beat heaped: " + beat );
	}

	/// <summary>
	/// Update the Beat Manager. Process beats on the heap and playing beats.
	/// </summary>
	/// <param name="timePassed">Time passed.</param>
	public void Update( float timePassed ) {
		for( int i = 0; i < _beatHeap.Count; i++ ) {
			// Unity's null check also catches beats whose object was destroyed.
			if( _beatHeap[ i ] == null || _beatHeap[ i ].gameObject == null ) {
				_beatHeap.RemoveAt( i );
				i--;
				continue;
			}

			if( _beatHeap[ i ].EvaluateDismissCondition() ) {
				Lump.BeatLog( "Beat dismissed: " + _beatHeap[ i ] );
				_beatHeap.RemoveAt( i );
				i--;
				continue;
			}
			
			if( _beatHeap[ i ].EvaluateEngageCondition() ) {
				Lump.BeatLog( "Beat engaged: " + _beatHeap[ i ] );
				_beatsEngaged.Add( _beatHeap[ i ] );
				_beatHeap[ i ].Engage();
				_beatHeap.RemoveAt( i );
				i--;
				continue;
			}
		}

		for( int i = 0; i < _beatsEngaged.Count; i++ ) {
			// If an engaged beat is completed, then we want to move it off onto
			// the next beat in it's chain and then just remove it from the list
			if( _beatsEngaged[ i ].Completed ) {
				Lump.BeatLog( "Beat completed: " + _beatsEngaged[ i ] );

				foreach( var n in _beatsEngaged[ i ].Next ) {
					Lump.AddPerformance( n, _beatsEngaged[ i ].Actors );
				}

				if( _beatsEngaged[ i ].repeat ) {
					AddBeatToHeap( _beatsEngaged[ i ] );
				}
				
				_beatsEngaged.RemoveAt( i );
				i--;
				continue;
			}
		}
	}
}
