/*
 * A climbable leg segment, linked upward by nextChunk. It is available while occupiedBy is null,
 * and it converts points between world space and its own local space.
 */
using UnityEngine;

public class LegChunk : MonoBehaviour {

	public LegChunk nextChunk;

	public Climber occupiedBy;

	public bool Available
	{
		get { return occupiedBy == null; }
	}

	public void Occupy(Climber climber)
	{
		occupiedBy = climber;
	}

	public void Relinquish(Climber climber)
	{
		// Only the current occupant can free the chunk. Occupy, by contrast, overwrites the
		// occupant without any check.
		if (occupiedBy == climber) {
			occupiedBy = null;
		}
	}

	public Vector3 GetLocalPosition(Vector3 worldPosition)
	{
		return transform.InverseTransformPoint (worldPosition);
	}

	public Vector3 GetWorldPosition(Vector3 localPosition)
	{
		return transform.TransformPoint (localPosition);
	}
}
