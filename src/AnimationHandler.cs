/*
 * Plays a named clip on an assigned Animation component, stopping other clips unless another play
 * mode is given.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour {
	
	public Animation theAnimation;
	
	public void PlayClip(string clipName) {
		theAnimation.Play(clipName, AnimationPlayMode.Stop);
	}
	
	public void PlayClip(string clipName, AnimationPlayMode playMode) {
		theAnimation.Play (clipName, playMode);
	}
}
