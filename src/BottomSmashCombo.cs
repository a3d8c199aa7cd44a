/*
 * Counts consecutive bottom smashes and publishes the running total. Each bat hit then zeroes the
 * count, unless a bottom smash came since the previous bat hit.
 */
using System;
using UnityEngine;

public class BottomSmashCombo : MonoBehaviour {

	public static event Action<int> OnBottomSmashCombo;
	private int _combo;
	private bool _isCombo;

	private void OnEnable() {
		BottomSmashChecker.OnBottomSmash += CalcCombo;
		Ball.OnAfterHitBatEvents += CheckCombo;
	}

	private void OnDisable() {
		BottomSmashChecker.OnBottomSmash -= CalcCombo;
		Ball.OnAfterHitBatEvents -= CheckCombo;
	}

	private void CalcCombo() {
		_combo++;
		_isCombo = true;
		if (OnBottomSmashCombo == null) {
			return;
		}
		OnBottomSmashCombo(_combo);
	}

	/// <summary>
	/// A check that finds no smash since the last check resets the count to 0. Clearing _isCombo
	/// means the next check needs a fresh smash.
	/// </summary>
	private void CheckCombo(int whackComboCounter, Transform ball) {
		if (!_isCombo) {
			_combo = 0;
		}
		_isCombo = false;
	}
}
