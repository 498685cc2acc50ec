using UnityEngine;
using System;
using System.Collections.Generic;

// Holds (via CharacterAnimationHandler) the animation or animations relevant to a given action, with the appropriate animation 
// chosen based on if or how the character is moving.
public class FacingDirectionActionRepresentation : MonoBehaviour {

	bool _shown;

	CharacterAnimationHandler _currentAnimHandler = null;
	
	public List<CharacterAnimationHandler> animations = new List<CharacterAnimationHandler>();
	public List<Vector3> directionMotion = new List<Vector3>();

	// Core event functions

	void Start()
	{
		if (animations.Count > 1 && animations.Count != directionMotion.Count) {
			throw new Exception(gameObject.name + ": If supplying more than one animation for this facing direction, you must provide a matching number of motion direction vectors so the correct animation can be chosen.");
		}

		// Hide all
		foreach (CharacterAnimationHandler ah in animations) {
			ah.Hide();
		}
	}
	
	// Core event functions

	// Show the character description representation corresponding to this action, e.g. "standing"
	public void Show()
	{
		// indicate _currentAnimHandler should be shown
		if (_currentAnimHandler != null) {
			_currentAnimHandler.Show ();
		}

		_shown = true;
	}

	// Hide the character description representation corresponding to this action, e.g. "standing"
	public void Hide()
	{
		// indicate _currentAnimHandler should be hidden
		if (_currentAnimHandler != null) {
			_currentAnimHandler.Hide ();
		}

		_shown = false;
	}

	// Commits any pending show/hide changes done by the Show() and Hide() methods above
	public void FinaliseShowHide()
	{
		// finalise showing/hiding for current anim handler
		if (_currentAnimHandler != null) {
			_currentAnimHandler.FinaliseShowHide ();
		}
	}
	
	// Set the direction in which the character is facing while performing this action, e.g. "froward"
	public void SetDirection(Vector3 movementDirection)
	{
		if (!_shown) {
			throw new Exception(gameObject.name + ": Why are you setting the direction for an facing-direction action representation which isn't shown?");
		}

		// we could just accept a desired direction to move in (and then determine the correct animation),
		// or we could accept a given animation from which we can calculate the correct movement direction

		// I'll go with the former here

		// find the best animation handler to use

		float maxDot = 0;
		int maxIndex = -1;

		for (int i = 0; i < directionMotion.Count; i++) {

			// normalise for safety
			float thisDot = Vector3.Dot (directionMotion [i].normalized, movementDirection);

			// this should always be false before the loop completes
			if (maxIndex == -1 || thisDot > maxDot) {
				maxIndex = i;
				maxDot = thisDot;
			}
		}

		// a single animation needs no motion direction vectors
		if (maxIndex == -1) {
			maxIndex = 0;
		}

		// swap out animation handler
		if (_currentAnimHandler != animations [maxIndex]) {
			ChangeAnimHandler(animations [maxIndex]);
		}
	}

	// (private) changes the animaton handler associated with the current facing direction action representation
	void ChangeAnimHandler(CharacterAnimationHandler newCharAnimHandler)
	{
		if (_currentAnimHandler != null) {
			_currentAnimHandler.Hide ();
		}
		
		newCharAnimHandler.Show ();


		// finalise show/hide
		if (_currentAnimHandler != null) {
			_currentAnimHandler.FinaliseShowHide ();
		}
		newCharAnimHandler.FinaliseShowHide ();

		_currentAnimHandler = newCharAnimHandler;
	}
}
