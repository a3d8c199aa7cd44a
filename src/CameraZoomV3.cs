/*
 * Frames an orthographic camera with the same min-to-max blend as CameraZoomV2, but it runs in
 * Update, uses linear Lerp, and adds a third mode that tracks the Wall transform. A serve starts a
 * one-second zoom-out that leads into following the ball. A wall hit switches to following the
 * wall with MinSizeAfterHittingWall as the floor. A BossLevel zoom-in overrides all modes.
 * Completion is announced through CameraZoomV2's static OnZoomInDone event.
 */
using assets.scripts;
using UnityEngine;

public class CameraZoomV3 : MonoBehaviour
{
	public float MinSizeAfterHittingWall;

	public float MaxSize;

	public float MinX;

	public float MaxX;

	public float MinY;

	public float MaxY;

	public GameObject BallObj;

	public float ZoomInTime;

	public float BossIntroMaxSizeIncrease;

	public Transform Wall;

	private Transform _ballTransform;

	private Camera _camera;

	private bool _followBall;

	private bool _followWall;

	private bool _zoomOut;

	private float _zoomOutT;

	private float _currMinSize;

	private bool _zoomIn;

	private float _zoomInT;

	private float _startMinSize;

	private float _origMaxSize;

	private float _origMaxY;

	private float _ballPosXMaxLerp = 19f;

	private void OnEnable()
	{
		Player.OnServe += HandleServe;
		Ball.OnHitBat += HandleBallHitBat;
		BallHitWall.OnBallHitWall += HandleBallHitWall;
		BossLevel.OnNewBall += SetBall;
		BossLevel.OnZoomIn += ZoomIn;
		BossLevel.OnWillShowBossAfterExplode += IncreaseMaxSizeToShowBoss;
	}

	private void OnDisable()
	{
		Player.OnServe -= HandleServe;
		Ball.OnHitBat -= HandleBallHitBat;
		BallHitWall.OnBallHitWall -= HandleBallHitWall;
		BossLevel.OnNewBall -= SetBall;
		BossLevel.OnZoomIn -= ZoomIn;
		BossLevel.OnWillShowBossAfterExplode -= IncreaseMaxSizeToShowBoss;
	}

	private void IncreaseMaxSizeToShowBoss()
	{
		if (MaxSize <= _origMaxSize)
		{
			// Same one-time boss enlargement as CameraZoomV2, scaled by aspect ratio and undone
			// when the zoom-in finishes.
			float increase = BossIntroMaxSizeIncrease * ((float)Screen.height / Screen.width) * (9f / 16f);
			MaxSize += increase;
			MaxY += increase;
		}
	}

	private void HandleServe()
	{
		_zoomOut = true;
		_zoomOutT = 0f;
		// Following is already set during the zoom-out, so when the zoom-out ends or is cancelled,
		// tracking continues without a gap.
		_followBall = true;
		_followWall = false;
	}

	private void ZoomIn()
	{
		_currMinSize = _startMinSize;
		_followBall = false;
		_followWall = false;
		_zoomOut = false;
		_zoomIn = true;
		_zoomInT = 0f;
	}

	private void HandleBallHitBat(int whackComboCounter, Transform ball)
	{
		// Only stops the zoom-out; if the wall is being followed, it stays followed until the next
		// serve or zoom-in.
		_zoomOut = false;
	}

	private void HandleBallHitWall(GameObject ball)
	{
		// The floor stays at this value until ZoomIn restores _startMinSize.
		_currMinSize = MinSizeAfterHittingWall;
		_followBall = false;
		_followWall = true;
	}

	private void Start()
	{
		if ((float)Screen.width / Screen.height < 9f / 16f)
		{
			MaxX = MaxX * ((float)Screen.width / Screen.height) * 16f / 9f;
			MaxY = MaxY * ((float)Screen.width / Screen.height) * 16f / 9f;
			MaxSize = MaxSize * ((float)Screen.height / Screen.width) * (9f / 16f);
			_ballPosXMaxLerp = _ballPosXMaxLerp * ((float)Screen.width / Screen.height) * 16f / 9f;
		}
		_ballTransform = BallObj.transform;
		_camera = GetComponent<Camera>();
		_currMinSize = _camera.orthographicSize;
		_startMinSize = _currMinSize;
		_origMaxSize = MaxSize;
		_origMaxY = MaxY;
	}

	private void Update()
	{
		float t;
		if (_zoomIn)
		{
			t = ZoomInStep();
			MoveCamera(t);
		}
		else if (_zoomOut || _followBall || _followWall)
		{
			float x = _ballTransform.localPosition.x;
			if (_zoomOut)
			{
				x = ZoomOutStep();
			}
			// ZoomOutStep may have just ended the zoom-out and set _followBall, so the ball branch
			// still runs this frame.
			if (_zoomOut || _followBall)
			{
				t = Mathf.InverseLerp(-5f, _ballPosXMaxLerp, x);
				MoveCamera(t);
			}
			else if (_followWall)
			{
				x = Wall.localPosition.x;
				// Wall x 0 maps to t 0 and 21 maps to 1, so a wall at 10.5 gives 0.5.
				t = Mathf.InverseLerp(0f, 21f, x);
				MoveCamera(t);
			}
		}
	}

	private void MoveCamera(float t)
	{
		MoveZoom(t);
		MovePos(t);
	}

	private void MovePos(float t)
	{
		// Mathf.Lerp clamps t to 0..1, so out-of-range values stop at the endpoints.
		float x = Mathf.Lerp(MinX, MaxX, t);
		float y = Mathf.Lerp(MinY, MaxY, t);
		transform.localPosition = new Vector2(x, y);
	}

	private void MoveZoom(float t)
	{
		_camera.orthographicSize = Mathf.Lerp(_currMinSize, MaxSize, t);
	}

	private float ZoomInStep()
	{
		_zoomInT += Time.deltaTime;
		if (_zoomInT > ZoomInTime)
		{
			_zoomIn = false;
			_zoomInT = ZoomInTime;
			MaxSize = _origMaxSize;
			MaxY = _origMaxY;
			// Raised through CameraZoomV2 so listeners of one event hear both camera variants.
			CameraZoomV2.FireOnZoomInDoneEvent();
		}
		return 1f - Mathf.InverseLerp(0f, ZoomInTime, _zoomInT);
	}

	private float ZoomOutStep()
	{
		_zoomOutT += Time.deltaTime;
		if (_zoomOutT > 1f)
		{
			_zoomOut = false;
			_followBall = true;
			_zoomOutT = 1f;
		}
		return Mathf.Lerp(-5f, _ballTransform.localPosition.x, _zoomOutT);
	}

	private void SetBall(GameObject newBall)
	{
		BallObj = newBall;
		_ballTransform = newBall.transform;
	}
}
