/*
 * Orders beats by GameObject name with string.Compare, character by character, so "Beat 10" sorts
 * before "Beat 2".
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Beat sorter by name.
/// 
/// Utilised when sorting a list of beats so that they're in
/// a nice, alphanumeric sorted order.
/// </summary>
public class BeatSorterByName : IComparer< BeatRoot > {
	
    int IComparer< BeatRoot >.Compare( BeatRoot x, BeatRoot y ) {
		return string.Compare( x.gameObject.name, y.gameObject.name );
	}
}
