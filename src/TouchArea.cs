/*
 * Tracks a press of mouse button 0 as a viewport position, computed by dividing the mouse's pixel
 * position by the camera's pixel size. For example, (600, 150) on an 800 by 600 camera gives
 * (0.75, 0.25).
 */
using UnityEngine;

// Active while a press of mouse button 0 that began inside the viewport rectangle is held.
public class TouchArea : MonoBehaviour {

	public Camera viewportCamera;

	public Rect viewportRect = new Rect (0f, 0f, 1f, 1f);

	private bool _active;
	private bool _pressed;
	private Vector2 _viewportPositionFirst;
	private Vector2 _viewportPositionCurrent;

	public bool Active
	{
		get { return _active; }
	}

	public Vector2 ViewportPositionFirst
	{
		get { return _viewportPositionFirst; }
	}

	public Vector2 ViewportPositionCurrent
	{
		get { return _viewportPositionCurrent; }
	}

	void Update ()
	{
		bool pressed = Input.GetMouseButton (0);
		Vector2 viewportPosition = new Vector2 (Input.mousePosition.x / viewportCamera.pixelWidth, Input.mousePosition.y / viewportCamera.pixelHeight);

		// A press activates the area only on the frame the button goes down, and only inside the
		// rectangle. A press that begins outside never activates it, but an active press stays
		// active when dragged outside.
		if (pressed && !_pressed && viewportRect.Contains (viewportPosition)) {
			_active = true;
			_viewportPositionFirst = viewportPosition;
		}
		else if (!pressed) {
			_active = false;
		}

		if (_active) {
			// The current position updates only while active, so after release it keeps the last
			// held position.
			_viewportPositionCurrent = viewportPosition;
		}
		_pressed = pressed;
	}
}
