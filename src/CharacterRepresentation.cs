using UnityEngine;
using System.Collections.Generic;

public class CharacterRepresentation : MonoBehaviour {

	public ActionRepresentation initialAction;
	public List<ActionRepresentation> actionRepresentations = new List<ActionRepresentation> ();

	Dictionary <string, ActionRepresentation> _actionRepresentationDictionary = new Dictionary<string, ActionRepresentation>();

	ActionRepresentation _currentAction = null;

	// what is passed into the current ActionRepresentations interface
	Vector3 _currentFacingDirection = new Vector3 ();
	Vector3 _currentMovementDirection = new Vector3 ();

	string _currentActionName = null;

	void Start()
	{
		if (actionRepresentations.Count == 0) {
			throw new System.Exception(gameObject.name + ": You must provide action representations.");
		}

		if (initialAction == null) {
			throw new System.Exception(gameObject.name + ": Please provide an initial action representation.");
		}

		if (!actionRepresentations.Contains(initialAction)) {
			throw new System.Exception(gameObject.name + ": The provided initial action is not in the action representations list. Please make sure it is added.");
		}
		
		// process action representations		
		for (int i = 0; i < actionRepresentations.Count; i++) {
			
			string name = actionRepresentations[i].name;
			
			if (_actionRepresentationDictionary.ContainsKey(name)) {
				throw new System.Exception(gameObject.name + ": The action named '" + name + "' is not unique and cannot be used. Please make sure each action has a unique name.");
			}
			
			// add the action representation to our dictionary
			_actionRepresentationDictionary.Add(name, actionRepresentations[i]);
			
			// hide all action representations other than the initial representation
			if(actionRepresentations[i] != initialAction)
			{
				actionRepresentations[i].Hide();
			}
		}

		// set initial action
		_currentAction = initialAction;
		_currentAction.Show();

		// finalise show/hide
		// any other active CharacterActions might not have initialised (because they didn't get provided with the FinaliseShowHide call)
		// so we should finalise all
		for (int i = 0; i < actionRepresentations.Count; i++) {
			actionRepresentations[i].FinaliseShowHide();
		}
	}

	public void SetDirection(Vector3 facingDirection, Vector3 movementDirection)
	{
		_currentFacingDirection = facingDirection.normalized;
		_currentMovementDirection = movementDirection.normalized;

		_currentAction.SetDirection (_currentFacingDirection, _currentMovementDirection);
	}


	// change to the provided action name
	public void ChangeAction(string newActionName)
	{
		if (!_actionRepresentationDictionary.ContainsKey (newActionName)) {
			throw new System.Exception(gameObject.name + ": Cannot change to the action '" + newActionName + "' because we have no such action.");
		}

		// only change if we haven't already changed
		if (_currentActionName == newActionName) {
			return;
		} // else, change ......

		ActionRepresentation oldAction = _currentAction;	// grab old action			
		_currentAction = _actionRepresentationDictionary [newActionName];	// change to new action
		_currentActionName = newActionName;

		// Show/hide the appropriate character descriptions
		oldAction.Hide ();
		_currentAction.Show ();

		// finalise show/hide
		oldAction.FinaliseShowHide ();
		_currentAction.FinaliseShowHide ();
	}
}
