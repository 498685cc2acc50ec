using UnityEngine;
using System;
using System.Collections.Generic;

public class ActionRepresentation : MonoBehaviour {

	bool _shown = false;
	FacingDirectionActionRepresentation _currentFacingDirectionAction;

	public List<FacingDirectionActionRepresentation> facingDirectionRepresentations = new List<FacingDirectionActionRepresentation>();
	public List<Vector3> directionFacing = new List<Vector3>();

	void Start()
	{
		if (facingDirectionRepresentations.Count > 1 && facingDirectionRepresentations.Count != directionFacing.Count) {
			throw new Exception(gameObject.name + ": If supplying more than one facing direction representation for this action, you must provide a matching number of facing direction vectors so the correct animation can be chosen.");
		}

		// Hide all
		foreach (FacingDirectionActionRepresentation fda in facingDirectionRepresentations) {
			fda.Hide();
		}
	}

	// Hide the character description representation corresponding to this action, e.g. "standing"
	public void Hide()
	{
		if (_currentFacingDirectionAction != null) {
			_currentFacingDirectionAction.Hide ();
		}

		_shown = false;
	}

	// Show the character description representation corresponding to this action, e.g. "standing"
	public void Show()
	{
		if (_currentFacingDirectionAction != null) {
			_currentFacingDirectionAction.Show();
		}

		_shown = true;
	}

	// Commits any pending show/hide changes done by the Show() and Hide() methods above
	public void FinaliseShowHide()
	{
		if (_currentFacingDirectionAction != null) {
			_currentFacingDirectionAction.FinaliseShowHide ();
		}
	}
	
	// Set the direction in which the character is facing while performing this action, e.g. "froward"
	// Also provides information required to set movement animations.
	public void SetDirection(Vector3 facingDirection, Vector3 movementDirection)
	{
		if (!_shown) {
			throw new Exception(gameObject.name + ": Why are you setting the direction for an action representation which isn't shown?");
		}
		
		// find the closest direction facing representation
		float maxDot = 0;
		int maxIndex = -1;
		
		for(int i = 0; i < directionFacing.Count; i++)
		{
			float thisDot = Vector3.Dot(directionFacing[i].normalized, facingDirection);

			if (maxIndex == -1 || thisDot > maxDot) {
				maxIndex = i;
				maxDot = thisDot;
			}
		}

		// a single representation needs no facing direction vectors
		if (maxIndex == -1) {
			maxIndex = 0;
		}

		// Change representation if required
		if (_currentFacingDirectionAction != facingDirectionRepresentations [maxIndex]) {
			ChangeFacingDirectionRepresentation (facingDirectionRepresentations [maxIndex]);
		}

		_currentFacingDirectionAction.SetDirection (movementDirection);
	}

	void ChangeFacingDirectionRepresentation(FacingDirectionActionRepresentation newFacingDirectionAction)
	{
		if (_currentFacingDirectionAction != null) {
			_currentFacingDirectionAction.Hide ();
		}
		
		newFacingDirectionAction.Show ();

		if (_currentFacingDirectionAction != null) {
			_currentFacingDirectionAction.FinaliseShowHide ();
		}
		newFacingDirectionAction.FinaliseShowHide ();

		_currentFacingDirectionAction = newFacingDirectionAction;
	}
}
