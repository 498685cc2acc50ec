/*
 * Base for animation handlers: Show and Hide only record a flag, and each subclass applies it when
 * FinaliseShowHide is called.
 */
using UnityEngine;

public abstract class CharacterAnimationHandler : MonoBehaviour {

	// Member variables

	bool _shown = false;

	// Member properties

	public bool Shown
	{
		get {
			return _shown;
		}
	}

	public abstract void FinaliseShowHide ();

	// Member methods

	public void Show()
	{
		_shown = true;
	}

	public void Hide()
	{
		_shown = false;
	}
}
