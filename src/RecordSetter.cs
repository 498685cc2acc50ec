/*
 * Writes a configured integer into the global records on start.
 */
using UnityEngine;

public class RecordSetter : MonoBehaviour {
	public string RecordName;
	public int ValueToSet;

	void Start () {
		RecordsLibrary.GlobalSet( RecordName, ValueToSet );
	}

	void Update () {
	}
}
