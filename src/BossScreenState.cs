/*
 * Moves the boss screen through the Locked, Ready, Complete and Reward states and announces each
 * change through two static events, raising the second after the first. Selecting a boss leads to
 * Locked or Ready, or to Complete when a completed boss is pending. When no boss is selected, the
 * screen shows Complete in impossible mode. After Complete, the totem animation stopping leads to
 * Reward three seconds later. The claim button leads back to Locked one second later, unless every
 * power-up is active, in which case the splash scene loads instead. The stored boss and mode are
 * reused by every later change.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossScreenState : MonoBehaviour {

	public enum State {
		Locked,
		Ready,
		Complete,
		Reward,
		NotSet
	}

	public bool IsTest;
	public State TestState;
	public SceneLoader SceneLoader;
	/// <summary>
	/// Holds the last state sent. Reward is scheduled only while this is Complete, and in test mode
	/// it is compared with TestState on every frame.
	/// </summary>
	private State _prevState;
	private Boss _boss;
	private bool _isImpossible;

	public static event Action<State, Boss, bool> OnStateChange;
	public static event Action<State, Boss, bool> OnAfterStateChange;

	private void OnEnable() {
		NextBossSelector.OnBossSelected += SelectState;
		NextBossSelector.OnNoBossSelected += ShowImpossibleComplete;
		TotemsAxisStop.OnAxisAnimationStopped += ToggleRewardScreen;
		ClaimItButton.OnClick += ShowNextLockedBoss;
	}

	private void OnDisable() {
		NextBossSelector.OnBossSelected -= SelectState;
		NextBossSelector.OnNoBossSelected -= ShowImpossibleComplete;
		TotemsAxisStop.OnAxisAnimationStopped -= ToggleRewardScreen;
		ClaimItButton.OnClick -= ShowNextLockedBoss;
	}

	private void SelectState(Boss boss, bool isimpossiblemode, bool islocked) {
		_boss = boss;
		_isImpossible = isimpossiblemode;
		if (IsTest) {
			Debug.LogError("BossScreenState IsTest is on! Disabled before building!");
			ChangeState(TestState);
			return;
		}
		// A pending completed boss takes priority over the lock flag. That Complete state carries
		// the completed boss and mode instead of the selected ones.
		if (CompletedBossState.Instance.IsComplete) {
			CompletedBossState.Instance.ResetCompletedBoss();
			ChangeStateForceBoss(State.Complete, CompletedBossState.Instance.CompletedBoss, CompletedBossState.Instance.IsImpossibleComplete);
			return;
		}
		ChangeState(islocked ? State.Locked : State.Ready);
	}

	private void ShowImpossibleComplete() {
		_boss = Boss.Blackout;
		_isImpossible = true;
		if (IsTest) {
			Debug.LogError("BossScreenState IsTest is on! Disabled before building!");
			ChangeState(TestState);
			return;
		}
		ChangeState(State.Complete);
	}

	private void ShowNextLockedBoss() {
		StartCoroutine(DelayedShowNextLockedBoss());
	}

	private IEnumerator DelayedShowNextLockedBoss() {
		yield return new WaitForSeconds(1);
		if (PowerUps.Instance.IsPowerUpActive(PowerUps.Type.AllPowerUps)) {
			SceneLoader.SlowFadeOutToScene("splash");
			yield break;
		}
		ChangeState(State.Locked);
	}

	private void ToggleRewardScreen() {
		if (_prevState != State.Complete) {
			return;
		}
		StartCoroutine(ShowRewardScreen());
	}

	private IEnumerator ShowRewardScreen() {
		yield return new WaitForSeconds(3);
		ChangeState(State.Reward);
	}

	private void ChangeState(State newState) {
		ChangeStateForceBoss(newState, _boss, _isImpossible);
	}

	private void ChangeStateForceBoss(State newState, Boss boss, bool isImpossible) {
		_prevState = newState;
		if (OnStateChange != null) {
			OnStateChange(newState, boss, isImpossible);
		}
		if (OnAfterStateChange != null) {
			OnAfterStateChange(newState, boss, isImpossible);
		}
	}

	private void Update() {
		if (IsTest && _prevState != TestState) {
			ChangeState(TestState);
		}
	}
}
