/*
 * Base for per-avatar unlock missions: a mission stays active only while its avatar is locked,
 * registers with the mission counter in Start, and handles ball misses by marking the game over
 * before calling the subclass. Subclasses call CompleteMission to unlock and DoneListening to
 * report and deactivate.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public abstract class MissionListener : MonoBehaviour
{
	public const string NewPlayerUnlockedKey = "schewppesSodaIsYum";
	public const string LastUnlockedPlayerKey = "oatsDrinkTastesGoodInTea";
	public PlayerAvatar PlayerAvatar;
	private bool _isGameOver;
	private bool _isMissionCompleted;

	[UsedImplicitly]
	protected void Awake()
	{
		// An unlocked avatar's mission deactivates before Start, so it never registers as a
		// listener.
		if (IsLocked(PlayerAvatar)) return;
		gameObject.SetActive(false);
	}

	[UsedImplicitly]
	void Start()
	{
		if (OnAddListener != null)
		{
			OnAddListener();
		}
	}

	public delegate void AddListenerAction();
	public static event AddListenerAction OnAddListener;

	public delegate void MissionEventAction(MissionListener missionListener);

	public static event MissionEventAction OnMissionEvent;

	protected void CompleteMission()
	{
		if (_isMissionCompleted) return;
		_isMissionCompleted = true;
		Debug.Log("Unlocked " + PlayerAvatar);
		if (OnMissionEvent != null)
		{
			OnMissionEvent(this);
		}
		UnlockPlayer(PlayerAvatar);
	}

	public static void UnlockPlayer(PlayerAvatar playerAvatar)
	{
		PlayerPrefs.SetInt(playerAvatar.ToString(), 1);
		// NewPlayerUnlockedKey is set to 1 here and cleared by NewMasterPopupShower when it shows
		// its popup.
		PlayerPrefs.SetInt(NewPlayerUnlockedKey, 1);
		PlayerPrefs.SetString(LastUnlockedPlayerKey, playerAvatar.ToString());
		PlayerSelector.Select(playerAvatar);
		PlayerPrefs.Save();
	}

	public delegate void DoneListeningAction(bool isGameOver);

	public static event DoneListeningAction OnDoneListening;

	protected abstract void BallMissHandler();

	public void DoneListening(bool fromBanner = false)
	{
		// A completed mission stays active and reports nothing unless called with fromBanner true.
		if (_isMissionCompleted && !fromBanner) return;
		Debug.Log(PlayerAvatar + " DoneListening");
		if (OnDoneListening != null)
		{
			OnDoneListening(_isGameOver);
		}
		gameObject.SetActive(false);
	}

	public static bool IsLocked(PlayerAvatar playerAvatar)
	{
		// PlayerPrefs.GetInt gives 0 for a missing key, so any avatar other than Forehand counts
		// as locked until it is unlocked once.
		return (playerAvatar != PlayerAvatar.Forehand &&
		        PlayerPrefs.GetInt(playerAvatar.ToString()) == 0);
	}

	[UsedImplicitly]
	protected void OnEnable()
	{
		Ball.OnMiss += ParentBallMissHandler;
	}

	[UsedImplicitly]
	protected void OnDisable()
	{
		Ball.OnMiss -= ParentBallMissHandler;
	}

	private void ParentBallMissHandler()
	{
		_isGameOver = true;
		BallMissHandler();
	}
}
