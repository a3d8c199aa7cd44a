/*
 * On each physics step, it enlarges the orthographic camera and shifts it to keep the ball in
 * view, smoothing both size and position. When the ball rises almost vertically, the view grows
 * toward the ball's height or the served player's height plus MaxYBump. After reaching MaxSize, it
 * takes ExtraBump steps up to a second cap. Otherwise the right edge follows the ball's x
 * position, only in the ball's direction of travel and never down to MinSize. The serve handler
 * supplies the player used for the vertical case.
 */
using JetBrains.Annotations;
using UnityEngine;

public class CameraZoom : MonoBehaviour {

	public float BallDeltaX;
	public float MinSize;
	public float MaxSize;
	public float ExtraBumpMaxSize;
	public float ExtraBump;
	public GameObject Ball;
	public float MaxYBump;
	public bool IsTrailTest;
	private Transform _ballTransform;
	private Rigidbody2D _ballRigidBody2d;
	private Transform _playerTransform;
	private Camera _camera;
	private Transform _transform;
	private float _currentLerpTime;
	private float _lerpTime = 1f;
	private Vector2 _velocity = Vector2.zero;
	private float _sizeVelocity;

	[UsedImplicitly]
	private void OnEnable() {
		Player.OnPlayerServing += PlayerServingHandler;
	}

	[UsedImplicitly]
	private void OnDisable() {
		Player.OnPlayerServing -= PlayerServingHandler;
	}

	/// <summary>
	/// Only the first serving player is kept. In single player, the second player's serve is
	/// ignored, and trail-test mode never stores a player.
	/// </summary>
	private void PlayerServingHandler(bool isPlayerOneTurn, GameObject player) {

		if (IsTrailTest) {
			return;
		}

		if (!isPlayerOneTurn && Player.IsSinglePlayer) {
			return;
		}

		if (_playerTransform != null) {
			return;
		}
		
		_playerTransform = player.transform;
	}

	private void Start() {
		_camera = GetComponent<Camera>();
		_transform = GetComponent<Transform>();
		_ballTransform = Ball.GetComponent<Transform>();
		_ballRigidBody2d = Ball.GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate() {
		ZoomSmooth();
	}

	private void ZoomSmooth() {
		float deltax;
		float newsize;

		// Vertical zoom applies only with near-zero horizontal speed and upward speed. Falling
		// straight down or any sideways motion uses the horizontal branch.
		if (Mathf.Abs(_ballRigidBody2d.velocity.x) < 0.01f) {
			if (_ballRigidBody2d.velocity.y > 0.01f) {
				_currentLerpTime += Time.deltaTime;
				// _currentLerpTime only accumulates here. With steady steps, the first call gives
				// t = 1, so 1 - cos(π/2) = 1. The second gives 0.5, which becomes about 0.29.
				var t = Time.deltaTime / _currentLerpTime;
				t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
				var size = _camera.orthographicSize;
				var playerY = IsTrailTest ? 0 : _playerTransform.position.y;
				var targetY = Mathf.Max(_ballTransform.position.y, playerY + MaxYBump);
				deltax = targetY - (_transform.position.y + size - System.Math.Abs(0.4f - t));
				newsize = _camera.orthographicSize + deltax;

				// Growing by d while moving the centre up by d and right by d × aspect keeps the
				// bottom-left corner about fixed.
				if (newsize < MaxSize && newsize > _camera.orthographicSize) {
					_camera.orthographicSize = Mathf.SmoothDamp(_camera.orthographicSize, newsize, ref _sizeVelocity, 0.01f, Mathf.Infinity, Time.deltaTime);
					var p = (Vector2)_transform.position + new Vector2(deltax * _camera.aspect, deltax);
					_transform.position = Vector2.SmoothDamp(_transform.position, p, ref _velocity, 0.01f, Mathf.Infinity, Time.deltaTime);
					return;
				}

				if (Mathf.Max(newsize, _camera.orthographicSize) >= MaxSize && _camera.orthographicSize < ExtraBumpMaxSize) {
					_camera.orthographicSize = Mathf.SmoothDamp(_camera.orthographicSize, _camera.orthographicSize + ExtraBump, ref _sizeVelocity, 0.01f, Mathf.Infinity, Time.deltaTime);
					var p = (Vector2)_transform.position + new Vector2(ExtraBump * _camera.aspect, ExtraBump);
					_transform.position = Vector2.SmoothDamp(_transform.position, p, ref _velocity, 0.01f, Mathf.Infinity, Time.deltaTime);
					return;
				}
				
				return;
			}
		}

		var camerawidthhalf = _camera.orthographicSize * _camera.aspect;

		deltax = _ballTransform.position.x - (_transform.position.x + camerawidthhalf + BallDeltaX);
		// Example: size 5, aspect 2, camera x 0, BallDeltaX 1, ball x 13. The half width is 10, so
		// deltax = 13 − 11 = 2 and newsize = 6.
		newsize = _camera.orthographicSize + deltax / _camera.aspect;

		if (System.Math.Sign(_ballRigidBody2d.velocity.x) != System.Math.Sign(deltax) || newsize <= MinSize) {
			return;
		}

		float deltay;

		if (deltax > 0) {
			deltay = _transform.position.y + deltax > 1.83f ? 0 : deltax;
		} else {
			deltay = _transform.position.y + deltax < -2.04f ? 0 : deltax;
		}

		var p2 = (Vector2)_transform.position + new Vector2(deltax, deltay);

		_camera.orthographicSize = Mathf.SmoothDamp(_camera.orthographicSize, newsize, ref _sizeVelocity, 0.01f, Mathf.Infinity, Time.deltaTime);
		_transform.position = Vector2.SmoothDamp(_transform.position, p2, ref _velocity, 0.01f, Mathf.Infinity, Time.deltaTime);
	}
}
