/*
 * Keeps static lookup tables of live entities by guid, unique label and tag during play, and in
 * the editor keeps each entity's list of child BeatRoot components in step with its hierarchy.
 * Start registers an entity, OnDestroy unregisters it, and AddTag updates the tag table once the
 * entity is registered. In play mode, Update retries each frame until Lump reports it is
 * initialised, then adds every owned beat to its heap once. The tables are shared by all
 * instances, and CleanAllLists empties them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Entity : MonoBehaviour {
	private RecordsLibrary _records = new RecordsLibrary();
	public RecordsLibrary records { get { return _records; } }

	private Guid _guid = Guid.NewGuid();
	public Guid guid { get { return _guid; } }

	public List<BeatRoot> _ownedBeats = new List<BeatRoot>();
	private BeatRoot _beatEngagedIn;
	public BeatRoot BeatEngagedIn {
		get{ return _beatEngagedIn; }
		// A new beat is accepted only when none is held or the current one reports Completed;
		// otherwise this throws, so callers must wait for completion before engaging again.
		set {
			if( _beatEngagedIn == null || _beatEngagedIn.Completed ) {
				_beatEngagedIn = value;
			}
			else {
				throw new Exception( gameObject.name + ", error: still engaged in a beat and someone is trying to engage us in another." );
			}
		}
	}

	public string uniqueLabel;
	public List<string> tags = new List<string>();

	/// <summary>
	/// Static, so every Entity reads and writes the same three tables.
	/// </summary>
	static Dictionary<Guid, Entity> _entitiesByGUID = new Dictionary<Guid, Entity>();
	static Dictionary<string, List<Entity>> _entityListsByTag = new Dictionary<string, List<Entity>>();
	static Dictionary<string, Entity> _entitiesByLabel = new Dictionary<string, Entity>();

	/// <summary>
	/// Set once AttemptInitialise succeeds, which stops Update from calling it again and adding the
	/// beats to the heap twice.
	/// </summary>
	bool _initialised = false;
	public void AddTag( string newTag ) {
		tags.Add( newTag );
		// Before Start the entity is not registered yet, and AddNewEntity registers its tags then.
		if( _entitiesByGUID.ContainsKey( guid ) ) {
			AddTagForEntity( this, newTag );
		}
	}

	void Start() {
		if( Application.isPlaying ) {
			AddNewEntity( this );
		}
	}

	/// <summary>
	/// With ExecuteInEditMode, this also runs in the editor, where it resyncs owned beats every
	/// frame instead of initialising.
	/// </summary>
	void Update() {
		if( Application.isPlaying && !_initialised ) {
			AttemptInitialise();
		}
		else if( !Application.isPlaying ) {
			CorrectOwnedBeats();
		}
	}

	void OnDestroy() {
		if( Application.isPlaying ) {
			RemoveEntity( this );
		}
	}

	#region object management
	/// <summary>
	/// If the lump is initialised, it will add all the owned beats to the heap, and switch us 
	/// to an initialised state.
	/// </summary>
	void AttemptInitialise() {
		if( !Lump.IsInitialised ) {
			return;
		}
		foreach( BeatRoot a in _ownedBeats ) {
			Lump.AddBeatToHeap( a );
		}
		_initialised = true;
	}

	/// <summary>
	/// Checks the owned beats against our children.
	/// Corrects anything that doesn't line up.
	/// </summary>
	void CorrectOwnedBeats() {
		foreach( Transform a in transform ) {
			BeatRoot br = a.gameObject.GetComponent<BeatRoot>();
			if( br != null ) {
				br.CorrectOwningEntity( this );
				if( !_ownedBeats.Contains( br ) ) {
					_ownedBeats.Add( br );
				}
			}
		}
		// The index-- after RemoveAt makes the loop check the element that shifted into the freed
		// slot; for [a, b, null, c], removing index 2 moves c to 2, and the loop checks it next.
		for( int index = 0; index < _ownedBeats.Count; ++index ) {
			if( _ownedBeats[index] == null ) {
				_ownedBeats.RemoveAt( index );
				index--;
			}
			else if( _ownedBeats[index].transform.parent != transform ) {
				// A beat that has been moved under another parent loses its owner as well as its
				// place in this list.
				_ownedBeats[index].owningEntity = null;
				_ownedBeats.RemoveAt( index );
				index--;
			}
		}
	}

	#region object lists
	public static Entity GetEntityByGuid( Guid guid ) {
		// An unknown guid throws KeyNotFoundException from the indexer, unlike GetEntitiesByTag,
		// which throws its own message.
		return _entitiesByGUID[guid];
	}

	public static Entity GetEntityByUniqueLabel( string uniqueLabel ) {
		return _entitiesByLabel[uniqueLabel];
	}

	public static List<Entity> GetEntitiesByTag( string tag ) {
		if(! _entityListsByTag.ContainsKey( tag ) ) {
			throw new Exception( "Tag is not found: " + tag );
		}
		// Returns the table's own list, so changes the caller makes to it also change the
		// registry.
		return _entityListsByTag[tag];
	}

	public static List<Guid> GetEntityGUIDsByTag( string tag ) {
		List<Entity> entityList = GetEntitiesByTag( tag );
		List<Guid> guidList = new List<Guid>();
		foreach( Entity e in entityList ) {
			guidList.Add( e.guid );
		}
		return guidList;
	}

	public static Guid GetEntityGUIDByUniqueLabel( string uniqueLabel ) {
		return GetEntityByUniqueLabel( uniqueLabel ).guid;
	}

	public static void CleanAllLists() {
		_entitiesByGUID.Clear();
		_entityListsByTag.Clear();
		_entitiesByLabel.Clear();
	}

	public static void AddNewEntity( Entity newEntity ) {
		// Both duplicate checks run before the guid and tag entries are added, so an entity
		// rejected for its label is not registered at all.
		if( _entitiesByGUID.ContainsKey( newEntity.guid ) ) {
			throw new Exception( "Duplication of GUIDs detected. Kaboom." );
		}
		// An empty label means the entity has no label and is findable only by guid or tag.
		if( newEntity.uniqueLabel.Length > 0 ) {
			if( _entitiesByLabel.ContainsKey( newEntity.uniqueLabel ) ) {
				throw new Exception( "Not a unique label: " + newEntity.uniqueLabel ); 
			}
			else {
				_entitiesByLabel.Add( newEntity.uniqueLabel, newEntity );
			}
		}
		_entitiesByGUID.Add( newEntity.guid, newEntity );
		foreach( string tag in newEntity.tags ) {
			AddTagForEntity( newEntity, tag );
		}
	}

	public static void AddTagForEntity( Entity entity, string tag ) {
		// The first entity given a tag creates that tag's list.
		if( _entityListsByTag.ContainsKey( tag ) ) {
			_entityListsByTag[tag].Add( entity );
		}
		else {
			List<Entity> newEntityList = new List<Entity>();
			newEntityList.Add( entity );
			_entityListsByTag.Add( tag, newEntityList );
		}
	}

	public static void RemoveEntity( Entity entity ) {
		if(! _entitiesByGUID.ContainsKey( entity.guid ) ) {
			throw new Exception( "There are no entities under guid '" + entity.guid + "'. Was the entity '" + entity.gameObject.name + "' added correctly?" );
		}
		_entitiesByGUID.Remove( entity.guid );

		if( entity.uniqueLabel != string.Empty ) {
			if(! _entitiesByLabel.ContainsKey( entity.uniqueLabel ) ) {
				throw new Exception( "There are no entities under label '" + entity.uniqueLabel + "'. Was the entity '" + entity.gameObject.name + "' added correctly?" );
			}
			_entitiesByLabel.Remove( entity.uniqueLabel );
		}
		foreach( string tag in entity.tags ) {
			if(! _entityListsByTag.ContainsKey( tag ) ) {
				throw new Exception( "There are no entities under tag '" + tag + "'. Was the entity '" + entity.gameObject.name + "' added correctly?" );
			}
			// List.Remove drops one occurrence, and a list that becomes empty stays in the table,
			// so looking up that tag later returns an empty list instead of throwing.
			_entityListsByTag[tag].Remove( entity );
		}
	}
	#endregion
	#endregion
}
