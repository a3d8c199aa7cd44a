/*
 * Shows mission banners one at a time. Each mission event is queued. ShowBanner, guarded by
 * _isShowing, dequeues one listener, fills in the texts, places a copy of the avatar's prefab in
 * the panel and raises OnBannerShow. The HideBanner coroutine waits out the show animation,
 * removes the banner, tells the listener it is done, raises OnBannerHide with the queue length and
 * then shows the next queued banner.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class MissionBanner : MonoBehaviour {

	public bool TestMode;
	public assets.scripts.PlayerAvatar TestPlayer;
	public Text CharacterText;
	public Text MissionText;
	public GameObject Panel;
	public AnimationClip AnimationUsedForShowing;
	public string[] CharacterTexts;
	public string[] MissionTexts;
	public GameObject[] CharacterPrefabs;
	public RectTransform[] Positions;

	private Queue<MissionListener> _bannerQueue;
	private bool _isShowing;
	private GameObject _avatarInBanner;

	public delegate void BannerShowEvent();
	public delegate void BannerHideEvent(int bannersRemaining);
	public static event BannerShowEvent OnBannerShow;
	public static event BannerHideEvent OnBannerHide;

	#region Unity Functions
	[UsedImplicitly]
	private void Awake () {
		// Created in Awake, which runs before OnEnable subscribes, so the queue exists before any
		// mission event can arrive.
		_bannerQueue = new Queue<MissionListener>();
	}

	[UsedImplicitly]
	private void OnEnable() {
		MissionEvents.OnMissionEvent += MissionEventHandler;
	}

	[UsedImplicitly]
	private void OnDisable() {
		MissionEvents.OnMissionEvent -= MissionEventHandler;
	}

	private void Start() {
		if (!TestMode) { return; }
 
		Debug.LogWarning("Banner TestMode Is On!!!");

		MissionListener testMission = new MissionListeners.TestMission(TestPlayer);
		_bannerQueue.Enqueue(testMission);

		ShowBanner();
	}

	#endregion

	#region Event Handlers
	private void MissionEventHandler(MissionListener missionListener) {
		_bannerQueue.Enqueue(missionListener);
		ShowBanner();
	}
	#endregion

	private void ShowBanner () {
		if (_isShowing) {
			return;
		}

		_isShowing = true;

		// Never reached with an empty queue, because every caller either enqueues first or checks
		// Count; Dequeue would throw on an empty queue.
		MissionListener missionListener = _bannerQueue.Dequeue();
		// The avatar's enum value indexes CharacterTexts, MissionTexts, CharacterPrefabs and
		// Positions, so all four arrays must follow the enum order and be long enough.
		int avatarId = (int)missionListener.PlayerAvatar;

		CharacterText.text = CharacterTexts[avatarId];
		MissionText.text = MissionTexts[avatarId];

		_avatarInBanner = Instantiate(CharacterPrefabs[avatarId], Panel.transform, false);

		AdjustPosition(_avatarInBanner, avatarId);
		HideLock(_avatarInBanner);

		Panel.SetActive(true);

		if (OnBannerShow != null) {
			OnBannerShow();
		}
		StartCoroutine(HideBanner(missionListener));
	}

	private void AdjustPosition(GameObject character, int index) {
		RectTransform rectTransform = character.GetComponent<RectTransform>(); 

		RectTransform position = Positions[index];
		rectTransform.position = position.position;
		// The anchored position is written after the world position, so it decides the final
		// placement within the anchors.
		rectTransform.anchoredPosition = position.anchoredPosition;
		rectTransform.localScale = position.localScale;
	}

	private void HideLock(GameObject avatarInBanner) {
		// The search includes inactive children, and only the first object named ui_more is turned
		// off.
		foreach (Transform child in avatarInBanner.GetComponentsInChildren<Transform>(true)) {
			if (child.gameObject.name != "ui_more") {
				continue;
			}
			child.gameObject.SetActive(false);
			break;
		}
	}

	private IEnumerator HideBanner(MissionListener missionListener) {
		// The wait uses real time, so a time scale of zero does not hold the banner on screen.
		yield return new WaitForSecondsRealtime(AnimationUsedForShowing.length+0.1f);

		Panel.SetActive(false);

		Destroy(_avatarInBanner);

		_isShowing = false;
		if (!TestMode) {
			missionListener.DoneListening(true);
		}

		if (OnBannerHide != null) {
			OnBannerHide(_bannerQueue.Count);
		}
		if (_bannerQueue.Count > 0) {
			ShowBanner();
		}
	}
}
