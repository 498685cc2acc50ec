/*
 * Serializable record of a sprite collection's name, the GUIDs of the collection and its data, its
 * sprite names and texture GUIDs, and a version number.
 */
using UnityEngine;

// Index stored in the prefab which links to the full data blob
// Allows us to separate the data blob from the prefab
// for situations where only the data is used
[System.Serializable]
public class tk2dSpriteCollectionIndex {		
	public string name;
	public string spriteCollectionGUID;
	public string spriteCollectionDataGUID;
	public string[] spriteNames;
	public string[] spriteTextureGUIDs;
	public int version;
}
