/*
 * Applies the recorded shown flag to a 2D Toolkit animated sprite: when shown it enables the
 * sprite, plays the configured clip and sets pause; when hidden it disables the sprite.
 */
using UnityEngine;

public class TwoDeeToolkitCharacterAnimationHandler : CharacterAnimationHandler {

	// Member variables

	public tk2dAnimatedSprite twodeeTKAnimatedSprite;

	public string animationClipName;

	public bool bePaused;

	// Member methods

	public override void FinaliseShowHide()
	{
		if (Shown) {
			twodeeTKAnimatedSprite.enabled = true;

			// Only a different or missing clip is restarted, so repeated finalising does not reset
			// playback.
			if (twodeeTKAnimatedSprite.CurrentClip == null || twodeeTKAnimatedSprite.CurrentClip.name != animationClipName) {
				twodeeTKAnimatedSprite.Play(animationClipName);
			}
			twodeeTKAnimatedSprite.paused = bePaused;
		}
		else {
			twodeeTKAnimatedSprite.enabled = false;
		}
	}
}
