// A plain stand-in for 2D Toolkit's animated sprite: it keeps its clip library, current clip,
// colour and pause state, and draws nothing.
using UnityEngine;

public class tk2dAnimatedSprite : MonoBehaviour
{
	public tk2dSpriteAnimation anim;
	public Color color = Color.white;
	public bool paused;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	// Makes the clip of that name in anim the current one.
	public void Play(string name)
	{
		CurrentClip = System.Array.Find(anim.clips, clip => clip.name == name);
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
}
