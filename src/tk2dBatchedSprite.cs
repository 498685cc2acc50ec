/*
 * Serializable settings for one batched sprite, defaulting to identity rotation, unit scale and
 * white.
 */
using UnityEngine;

[System.Serializable]
public class tk2dBatchedSprite {
	public int spriteId;
	public bool alwaysPixelPerfect;
	public string name = string.Empty;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 position = Vector3.zero;
	public Vector3 localScale = Vector3.one;
	public Color color = Color.white;
}
