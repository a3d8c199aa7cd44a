/*
 * Re-raises the pop-up system's "no pop-up" event as its own static event, so listeners learn that
 * the boss pop-up may show.
 */
using System;
using UnityEngine;

public class BossPopUpWillShow : MonoBehaviour {

	public static event Action OnBossPopUpWillShow;

	private void OnEnable() {
		PopUp.OnNoPopUp += WillShow;
	}

	private void OnDisable() {
		PopUp.OnNoPopUp -= WillShow;
	}

	private static void WillShow() {
		if (OnBossPopUpWillShow != null) {
			OnBossPopUpWillShow();
		}
	}
}
