/*
 * Shows the player's level as text once at start. The level comes from the saved total score, or
 * from the first TestScore entry when that array is not empty.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;


public class LevelBarLabel : MonoBehaviour {

	public int[] TestScore;
	public Text Text;

	private int _level;

	[UsedImplicitly]
	private void Start() {
		int totalScore = GetTotalScore();
		_level = LevelsMap.GetLevelNum(totalScore);

		// A score of 500 gives level 3. A score of 5000 or more gives level 9, which is past the
		// last threshold, so MAX LVL is shown.
		if (LevelsMap.IsMaxLevel(_level)) {
			Text.text = "MAX LVL";
		} else {
			Text.text = "LVL " + _level;
		}
	}

	private int GetTotalScore() {
		if (TestScore.Length == 0) {
			return TotalScoreCounter.GetTotalScore();
		}
		Debug.LogWarning("LevelBarLabel: Using Test Score!");
		return TestScore[0];
	}
}
