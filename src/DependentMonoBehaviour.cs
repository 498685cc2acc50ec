/*
 * Update does nothing but call the virtual DependentUpdate, which subclasses override; the base
 * version is empty.
 */
using UnityEngine;

public class DependentMonoBehaviour : MonoBehaviour {

	void Update ()
	{
		DependentUpdate ();
	}

	public virtual void DependentUpdate ()
	{
	}
}
