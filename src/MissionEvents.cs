/*
 * Tracks how many mission listeners registered and how many reported done, and raises
 * OnBallMissAndListenersDone once when a ball miss has happened and every registered listener is
 * done. It also relays each mission completion to its own static event and sends an analytics
 * event for it. Listeners register in their Start and report done through DoneListening, so both
 * counters must come from the same set of listeners.
 */
using UnityEngine;
using JetBrains.Annotations;

public class MissionEvents : MonoBehaviour
{
	private int _doneCount;
	private int _numOfListeners;
	private bool _listenersDone;

	public delegate void MissionEventHandler(MissionListener missionListener);

	public delegate void BallMissAndListenersDoneAction();
	public static event MissionEventHandler OnMissionEvent;
	public static event BallMissAndListenersDoneAction OnBallMissAndListenersDone;

	[UsedImplicitly]
	void Awake()
	{
		_doneCount = 0;
		_numOfListeners = 0;
		_listenersDone = false;
	}

	[UsedImplicitly]
	void OnEnable()
	{
		MissionListener.OnAddListener += AddListener;
		MissionListener.OnMissionEvent += FireMissionEvent;
		MissionListener.OnDoneListening += RemoveListener;
		Ball.OnMiss += CheckListenersDone;
	}

	[UsedImplicitly]
	void OnDisable()
	{
		MissionListener.OnAddListener -= AddListener;
		MissionListener.OnMissionEvent -= FireMissionEvent;
		MissionListener.OnDoneListening -= RemoveListener;
		Ball.OnMiss -= CheckListenersDone;
	}
	
	private static void FireMissionEvent(MissionListener missionListener)
	{
		if (OnMissionEvent != null)
		{
			OnMissionEvent(missionListener);
		}
		ReportCustomEvent(missionListener);
	}

	private static void ReportCustomEvent(MissionListener missionListener)
	{
		try {
			string eventName = "missionCompleted";
			var someCustomEventParameters = new System.Collections.Generic.Dictionary<string, object>();
			someCustomEventParameters.Add("name", missionListener.PlayerAvatar.ToString());
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, someCustomEventParameters);
		} catch (System.Exception e) {
			Debug.LogError("Unity Analytics Exception: " + e.Message);
		}
	}

	private void CheckListenersDone()
	{
		// Checked on the miss itself; with 0 listeners registered, 0 == 0, so the first miss fires
		// at once.
		if (_listenersDone || _doneCount != _numOfListeners) return;
		_listenersDone = true;
		Debug.Log("CheckListenersDone: done!");
		if (OnBallMissAndListenersDone == null) return;
		OnBallMissAndListenersDone();
	}

	private void RemoveListener(bool isGameOver)
	{
		Debug.Log("MissionEvents: RemoveListener, isGameOver: " + isGameOver);
		_doneCount += 1;
		if (!isGameOver) return;
		Debug.Log("MissionEvents: RemoveListener, _doneCount: " + _doneCount + ", _numOfListeners: " + _numOfListeners);
		// Covers listeners that report done after the miss check ran: with 3 registered, the third
		// report with isGameOver true makes 3 == 3 and fires; _listenersDone limits both paths to
		// a single firing.
		if (_listenersDone || _doneCount != _numOfListeners) return;
		_listenersDone = true;
		if (OnBallMissAndListenersDone == null) return;
		OnBallMissAndListenersDone();
	}

	private void AddListener()
	{
		Debug.Log("MissionEvents: AddListener");
		_numOfListeners += 1;
	}
}
