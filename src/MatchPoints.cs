/*
 * Shows the match-point UI at scene start when either stored player score is one short of
 * TwoPlayerMiss.WinScore, and hides it again at the first serve.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class MatchPoints : MonoBehaviour {
	public GameObject Ui;
	public TwoPlayerMiss TwoPlayerMiss;

	[UsedImplicitly]
	private void Awake() {
		this.Ui.SetActive(false);
		int playerOneScore = PlayerPrefs.GetInt("player_one_score");
		int playerTwoScore = PlayerPrefs.GetInt("player_two_score");

		// Missing keys read as 0. With WinScore 5 and scores of 4 and 2, the max of 4 equals 5 -
		// 1, so the UI is shown.
		int maxScore = Math.Max(playerOneScore, playerTwoScore);

		if (maxScore == (this.TwoPlayerMiss.WinScore - 1)) {
			this.Ui.SetActive(true);
		}
	}

	[UsedImplicitly]
	private void OnEnable() {
		Player.OnServe += ServeHandler;
	}

	[UsedImplicitly]
	private void OnDisable() {
		Player.OnServe -= ServeHandler;
	}

	private void ServeHandler() {
		this.Ui.SetActive(false);
	}
}
