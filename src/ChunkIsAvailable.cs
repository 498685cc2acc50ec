/*
 * Condition that looks up the actor bound to chunkRole and reports whether its LegChunk is
 * available.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChunkIsAvailable : Condition {

	public string chunkRole = "legchunk";

	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{	

		// A role missing from actors throws from the dictionary lookup; an actor without a
		// LegChunk throws below.
		LegChunk chunk = actors [chunkRole].gameObject.GetComponent<LegChunk>();
		if (chunk == null) {
			throw new System.Exception("The indicated actor is not a Chunk.");
		}

		return chunk.Available;
	}
}
