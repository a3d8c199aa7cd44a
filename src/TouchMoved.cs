/*
 * Read-only pair holding the start point and the current point of a moving touch.
 */
using UnityEngine;

public class TouchMoved {

	public Vector2 Start {
		get { return _start; } 
	}

	public Vector2 End {
		get { return _end; } 
	}

	private Vector2 _start;
	private Vector2 _end;

	public TouchMoved(Vector2 start,Vector2 end) {
		_start = start;
		_end = end;
	}

}
