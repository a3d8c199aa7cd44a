/*
 * Drives an orthographic camera's size and position from one blend value t between 0 and 1, going
 * from a minimum framing (MinX, MinY, _currMinSize) to a maximum one (MaxX, MaxY, MaxSize). Events
 * from Player, Ball, BallHitWall and BossLevel switch the camera between three modes. A serve
 * starts a one-second zoom-out, a bat hit or the end of that zoom-out makes it follow the ball's
 * x, and BossLevel starts a timed zoom-in. LateUpdate reads the mode each frame and calls
 * MoveCamera. The end of a zoom-in undoes the boss-intro enlargement and raises OnZoomInDone.
 */
using assets.scripts;
using UnityEngine;

public class CameraZoomV2 : MonoBehaviour
{
	public static event System.Action OnZoomInDone;

	public float MinSizeAfterHittingWall;

	public float MaxSize;

	public float MinX;

	public float MaxX;

	public float MinY;

	public float MaxY;

	public GameObject BallObj;

	public float ZoomInTime;

	public float BossIntroMaxSizeIncrease;

	private Transform _ballTransform;

	private Camera _camera;

	private bool _followBall;

	private bool _zoomOut;

	private float _zoomOutT;

	private float _currMinSize;

	private bool _zoomIn;

	private float _zoomInT;

	private float _startMinSize;

	private float _origMaxSize;

	private float _origMaxY;

	/// <summary>
	/// Ball x at which t reaches 1, since t spans -5 to this value. For example, with 19, a ball at
	/// x 7 gives (7 + 5) / 24 = 0.5.
	/// </summary>
	private float _ballPosXMaxLerp = 19f;

	private void OnEnable()
	{
		Player.OnServe += ZoomOutAndFollowBall;
		Ball.OnHitBat += CancelZoom;
		BallHitWall.OnBallHitWall += ChangeMinSize;
		BossLevel.OnNewBall += SetBall;
		BossLevel.OnZoomIn += ZoomIn;
		BossLevel.OnWillShowBossAfterExplode += IncreaseMaxSizeToShowBoss;
	}

	private void OnDisable()
	{
		Player.OnServe -= ZoomOutAndFollowBall;
		Ball.OnHitBat -= CancelZoom;
		BallHitWall.OnBallHitWall -= ChangeMinSize;
		BossLevel.OnNewBall -= SetBall;
		BossLevel.OnZoomIn -= ZoomIn;
		BossLevel.OnWillShowBossAfterExplode -= IncreaseMaxSizeToShowBoss;
	}

	private void IncreaseMaxSizeToShowBoss()
	{
		// Applies only while MaxSize is not above its Start value, so repeated boss events do not
		// stack. ZoomInStep restores the originals.
		if (MaxSize <= _origMaxSize)
		{
			// The increase is scaled by height/width times 9/16. On a 1080x1920 portrait screen
			// that factor is 1.78 × 0.5625 = 1, so the raw increase is used.
			float increase = BossIntroMaxSizeIncrease * ((float)Screen.height / Screen.width) * (9f / 16f);
			MaxSize += increase;
			MaxY += increase;
		}
	}

	private void ZoomOutAndFollowBall()
	{
		_zoomOut = true;
		_zoomOutT = 0f;
	}

	private void ZoomIn()
	{
		_currMinSize = _startMinSize;
		_followBall = false;
		_zoomOut = false;
		_zoomIn = true;
		_zoomInT = 0f;
	}

	private void CancelZoom(int whackComboCounter, Transform ball)
	{
		// Ends a zoom-out mid-blend, so the next frame tracks the real ball x instead of the eased
		// one.
		_zoomOut = false;
		_followBall = true;
	}

	private void ChangeMinSize(GameObject ball)
	{
		// Raises the zoomed-in floor until the next ZoomIn restores _startMinSize.
		_currMinSize = MinSizeAfterHittingWall + 1.5f;
	}

	private void Start()
	{
		// Only screens narrower than 9:16 are adjusted. At 9:19.5 the width/height ratio is 0.46,
		// so MaxX, MaxY and the ball range shrink by 0.82 and MaxSize grows by 1.22. This keeps
		// the same horizontal view, because the orthographic size is half the visible height.
		if ((float)Screen.width / Screen.height < 9f / 16f)
		{
			MaxX = MaxX * ((float)Screen.width / Screen.height) * 16f / 9f;
			MaxY = MaxY * ((float)Screen.width / Screen.height) * 16f / 9f;
			MaxSize = MaxSize * ((float)Screen.height / Screen.width) * (9f / 16f);
			_ballPosXMaxLerp = _ballPosXMaxLerp * ((float)Screen.width / Screen.height) * 16f / 9f;
		}
		_ballTransform = BallObj.transform;
		_camera = GetComponent<Camera>();
		// The camera's scene size becomes the minimum framing and the value restored by ZoomIn.
		_currMinSize = _camera.orthographicSize;
		_startMinSize = _currMinSize;
		_origMaxSize = MaxSize;
		_origMaxY = MaxY;
	}

	private void LateUpdate()
	{
		float t;
		if (_zoomIn)
		{
			t = ZoomInStep();
			MoveCamera(t);
		}
		else if (_zoomOut || _followBall)
		{
			float x = _ballTransform.localPosition.x;
			if (_zoomOut)
			{
				// During zoom-out, x eases from -5 toward the ball's current x over one second, so
				// the camera widens gradually.
				x = ZoomOutStep();
			}
			t = Mathf.InverseLerp(-5f, _ballPosXMaxLerp, x);
			MoveCamera(t);
		}
	}

	private void MoveCamera(float t)
	{
		MoveZoom(t);
		MovePos(t);
	}

	private void MovePos(float t)
	{
		t = Mathf.Clamp(t, 0f, 1f);
		float x = Mathf.SmoothStep(MinX, MaxX, t);
		float y = Mathf.SmoothStep(MinY, MaxY, t);
		transform.localPosition = new Vector2(x, y);
	}

	private void MoveZoom(float t)
	{
		t = Mathf.Clamp(t, 0f, 1f);
		_camera.orthographicSize = Mathf.SmoothStep(_currMinSize, MaxSize, t);
	}

	private float ZoomInStep()
	{
		// t runs from 1 down to 0 over ZoomInTime. With ZoomInTime 2, after 0.5 s it returns 0.75.
		// Once time passes ZoomInTime, it is clamped and the last frame gives 0.
		_zoomInT += Time.deltaTime;
		if (_zoomInT > ZoomInTime)
		{
			_zoomIn = false;
			_zoomInT = ZoomInTime;
			MaxSize = _origMaxSize;
			MaxY = _origMaxY;
			if (CameraZoomV2.OnZoomInDone != null)
			{
				CameraZoomV2.OnZoomInDone();
			}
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
		// The elapsed time is capped at 1, so this returns the ball's own x once the mode switches
		// to following.
		return Mathf.Lerp(-5f, _ballTransform.localPosition.x, _zoomOutT);
	}

	private void SetBall(GameObject newBall)
	{
		BallObj = newBall;
		_ballTransform = newBall.transform;
	}

	/// <summary>
	/// Lets other classes raise OnZoomInDone, since a C# event can only be invoked inside its
	/// declaring class.
	/// </summary>
	public static void FireOnZoomInDoneEvent()
	{
		if (CameraZoomV2.OnZoomInDone != null)
		{
			CameraZoomV2.OnZoomInDone();
		}
	}
}
