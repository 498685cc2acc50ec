/*
 * Toggles the object's renderer on and off in a repeating cycle, visible for OnPeriod seconds and
 * hidden for OffPeriod seconds.
 */
using UnityEngine;

// objects passed to this class should have a renderer
[RequireComponent(typeof(Renderer))]
public class Blink : MonoBehaviour {

	public float OnPeriod = 0.5f;
	public float OffPeriod = 0.5f;
	
	private float _onTimer;
	private float _offTimer;
	
	private bool _on;
	
	private Renderer _render;
	
	void Start()
	{
		_render = GetComponent<Renderer> ();
		// _on starts false, so the renderer begins hidden and the first phase is an off period.
		_render.enabled = _on;
	}

	void Update () {
		if (_on) {
			_onTimer += Time.deltaTime;
			
			if (_onTimer >= OnPeriod) {
				_on = false;
				_offTimer = 0;
				_render.enabled = false;
			}
		}
		else {
			_offTimer += Time.deltaTime;
			
			if (_offTimer >= OffPeriod) {
				_on = true;
				_onTimer = 0;
				_render.enabled = true;
			}
		}
	}
}
