// A plain stand-in for the iTween plug-in: the per-frame MoveUpdate and RotateUpdate, and MoveTo,
// a tween that runs each frame at a given speed, shaped by its ease, until it arrives or is stopped.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutSine
	}

	Vector3 _from;
	Vector3 _to;
	float _duration;
	float _elapsed;
	EaseType _ease;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Called each frame: moves the part of the way that brings it there in about "time" seconds.
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		Transform moved = target.transform;
		moved.position += ((Vector3)args["position"] - moved.position) * Part(args);
	}

	public static void RotateUpdate(GameObject target, Hashtable args)
	{
		Transform turned = target.transform;
		turned.rotation = Quaternion.Slerp(turned.rotation, Quaternion.Euler((Vector3)args["rotation"]), Part(args));
	}

	static float Part(Hashtable args)
	{
		return Math.Min(1f, Time.deltaTime / Math.Max(0.0001f, Convert.ToSingle(args["time"])));
	}

	// From where the object is to "position" at "speed" units a second.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween._from = target.transform.position;
		tween._to = (Vector3)args["position"];
		tween._duration = (tween._to - tween._from).magnitude / Convert.ToSingle(args["speed"]);
		tween._elapsed = 0;
		tween._ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.enabled = true;
	}

	public static void Stop(GameObject target)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween != null)
		{
			tween.enabled = false;
		}
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		float done = _duration <= 0 ? 1 : Math.Min(1f, _elapsed / _duration);
		float eased = _ease == EaseType.easeInOutSine ? (1 - (float)Math.Cos(Math.PI * done)) / 2 : done;
		transform.position = _from + (_to - _from) * eased;
		if (done >= 1)
		{
			enabled = false;
		}
	}
}
