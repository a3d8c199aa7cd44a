/*
 * Converts screen touches into world-space points and gesture events every frame. Update rebuilds
 * Presses from each touch unless pause and resume clicks have switched reading off. A touch on the
 * pause button ends that frame's processing. Touch 0 alone drives the gesture events: Began stores
 * the start point and raises DidTouchStart, Moved reports start to current point, and Ended
 * reports start to end point.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputHandler : MonoBehaviour {
	public Button PauseBtn;

	public delegate void TouchDelegate(Vector2 pos);

	public static event TouchDelegate DidTouchStart;

	public event TouchEndDelegate DidTouchEnd;

	public delegate void TouchEndDelegate(Vector2 startPos, Vector2 endPos);

	public event TouchMovedDelegate DidTouchMoved;

	public delegate void TouchMovedDelegate(TouchMoved touchMoved);

	/// <summary>
	/// Written only on touch 0's Began phase, so a gesture whose Began frame was skipped reports an
	/// older start point.
	/// </summary>
	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	public bool ReadPresses = true;

	public List<Vector2> Presses { get; private set; }

	private void OnEnable() {
		PauseButton.OnPauseClick += IgnoreInput;
		ResumeButton.OnResumeClick += ReadInput;
	}

	private void OnDisable() {
		PauseButton.OnPauseClick -= IgnoreInput;
		ResumeButton.OnResumeClick -= ReadInput;
	}

	private void IgnoreInput() {
		this.ReadPresses = false;
	}

	private void ReadInput() {
		this.ReadPresses = true;
	}

	#region
	//BEGIN UNITY FUNCTIONS
	[UsedImplicitly]
	private void Start() {
		Presses = new List<Vector2>();
	}

	[UsedImplicitly]
	private void Update() {
		// Rebuilt every frame, so Presses holds only this frame's touches and stays empty while
		// reading is off.
		Presses = new List<Vector2>();

		if (!this.ReadPresses) {
			return;
		}

		detectTouches();
	}

	private void detectTouches() {
		if (Input.touchCount >= 1) {
			foreach (Touch touch in Input.touches) {
				// Touches added before the pause touch stay in Presses, but later touches and the
				// gesture events are skipped for this frame.
				if (this.DidHitPause(touch.position)) {
					return;
				}

				// The Vector3 result loses its z value when stored as a Vector2.
				Vector2 touchWorldPosition = Camera.main.ScreenToWorldPoint(touch.position);
				Presses.Add(touchWorldPosition);
			}
			this.detectMove();
		}
	}

	private bool DidHitPause(Vector2 tapPos) {
		return this.PauseBtn != null && RectTransformUtility.RectangleContainsScreenPoint(this.PauseBtn.GetComponent<RectTransform>(), tapPos);
	}

	private void detectMove() {
		Vector2 touchWorldPos = new Vector2(0, 0);
		TouchPhase touchPhase = TouchPhase.Canceled;
		if (Input.touches.Length > 0) {
			Touch touch = Input.GetTouch(0);

			touchPhase = touch.phase;
			touchWorldPos = Camera.main.ScreenToWorldPoint(touch.position);
		} else {
			return;
		}

		switch (touchPhase) {
			case TouchPhase.Began:
				this.firstPressPos = touchWorldPos;
				if (DidTouchStart != null) DidTouchStart(touchWorldPos);
				break;
			case TouchPhase.Moved:
				this.secondPressPos = touchWorldPos;
				if (DidTouchMoved != null) this.DidTouchMoved(new TouchMoved(firstPressPos, secondPressPos));
				break;
			case TouchPhase.Ended:
				if (DidTouchEnd != null) DidTouchEnd(firstPressPos, touchWorldPos);
				break;
			case TouchPhase.Canceled:
				break;
			case TouchPhase.Stationary:
				break;
		}
	}
	//END UNITY FUNCTIONS
	#endregion
}
