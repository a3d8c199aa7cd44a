/*
 * Wall.OnEnableExploder arms the wall. Once armed, a bottom smash (or a normal smash or ground hit
 * while SuperBall is active) drops time to a quarter speed and makes the collider a trigger. A
 * "ball"-tagged collider entering it then spawns the burst prefab at the ball, plays the sound,
 * raises OnExplode and disarms the wall. If Cerberus.OnDelayExplode came first, that contact
 * instead makes the collider solid again and hands StopSlowMo to OnDelayedExplode listeners.
 * Landing ends slow motion, unless a delay is pending.
 */
using UnityEngine;

public class WallExploder : MonoBehaviour {

	public delegate void CanExplode();
	public static event CanExplode OnCanExplode;
	public static event CanExplode OnNotCanExplode;
	public static event System.Action OnExplode;
	public static event System.Action OnPrepareToExplode;
	public static event System.Action<System.Action> OnDelayedExplode;

	public GameObject WallBoomPrefab;
	public AudioSource BoomSound;

	private bool _allowExplode = false;
	/// <summary>
	/// Stored so that slow motion can scale the physics step and later restore it exactly.
	/// </summary>
	private float _origFixedDeltaTime;
	private bool _delayExplode;
	private bool _isSlowMo;
	private bool _stopSlowMoOnLand = true;

	void Awake () {
		_origFixedDeltaTime = Time.fixedDeltaTime;
	}

	void OnEnable() {
		BottomSmashChecker.OnBottomSmash += PrepareToExplode;
		BottomSmashChecker.OnNormalSmash += PrepareToExplodeIfSuperBall;
		IsWhackingOnGround.OnHitBallOnGround += PrepareToExplodeIfSuperBall;
		Wall.OnEnableExploder += EnableExploding;
		IsLanding.OnPlayerLanded += StopSlowMoOnLand;
		Cerberus.OnDelayExplode += DelayExplode;
	}

	void OnDisable() {
		BottomSmashChecker.OnBottomSmash -= PrepareToExplode;
		BottomSmashChecker.OnNormalSmash -= PrepareToExplodeIfSuperBall;
		IsWhackingOnGround.OnHitBallOnGround -= PrepareToExplodeIfSuperBall;
		Wall.OnEnableExploder -= EnableExploding;
		IsLanding.OnPlayerLanded -= StopSlowMoOnLand;
		Cerberus.OnDelayExplode -= DelayExplode;
	}

	void EnableExploding() {
		_allowExplode = true;
		if (OnCanExplode != null)
			OnCanExplode();
	}

	void DisableExploding() {
		GetComponent<Collider2D> ().isTrigger = false;
		_allowExplode = false;
		if (OnNotCanExplode != null)
			OnNotCanExplode();
	}

	void PrepareToExplodeIfSuperBall(){
		if ( !(PowerUps.Instance.IsPowerUpActive (PowerUps.Type.SuperBall))) return;

		PrepareToExplode ();
	}

	void PrepareToExplode(){
		if (!_allowExplode)
			return;
		StartSlowMo ();
		// As a trigger, the collider lets the ball enter the wall and fire OnTriggerEnter2D
		// instead of bouncing off.
		GetComponent<Collider2D> ().isTrigger = true;
		if (OnPrepareToExplode != null)
			OnPrepareToExplode ();
	}

	void DelayExplode(){
		_delayExplode = true;
		_stopSlowMoOnLand = false;
	}

	void StartSlowMo(){
		Time.timeScale = .25f;
		// Physics keeps its real-time rate: at a quarter time scale, a 0.02 s step becomes 0.005
		// s, which is still 50 steps per real second.
		Time.fixedDeltaTime = _origFixedDeltaTime * .25f;
		_isSlowMo = true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(!other.gameObject.CompareTag("ball")) return;
		
		Explode(other);
	}

	void Explode (Collider2D ballCollider2D){
		if (!_allowExplode) return;

		// A pending delay uses up this contact; the wall stays armed and no burst is spawned.
		if (_delayExplode) {
			DelayExplosion ();
			return;
		}

		StopSlowMo ();

		Instantiate (WallBoomPrefab, ballCollider2D.transform.position, Quaternion.identity);
		BoomSound.Play();
		if (OnExplode != null)
			OnExplode ();

		DisableExploding ();
	}

	void DelayExplosion(){
		_delayExplode = false;
		GetComponent<Collider2D> ().isTrigger = false;
		if (OnDelayedExplode != null)
			OnDelayedExplode (StopSlowMo);
		else
			StopSlowMo ();
	}

	void StopSlowMoOnLand(){
		if (!_stopSlowMoOnLand)
			return;
		if (!_isSlowMo)
			return;
		
		StopSlowMo ();
	}

	void StopSlowMo(){
		Time.timeScale = 1;
		Time.fixedDeltaTime = _origFixedDeltaTime;
		// Lets landing end slow motion again after a delayed explosion.
		_stopSlowMoOnLand = true;
		_isSlowMo = false;
	}
}
