/*
 * Fills a score bar up to the player's progress between the previous and next level thresholds.
 * Start works out the target fraction and the label text. Update lets the bar animation play until
 * its looped normalized time reaches that fraction, then pins the animation there every frame.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace assets.scripts {
	public class LevelBar : MonoBehaviour {

		public Text BarText;
		public GameObject BarEdge;
		public int[] TestScore;

		private Animator _animator;
		private float _barPos;
		private bool _animationDone;

		[UsedImplicitly]
		private void Start() {
			_animator = GetComponent<Animator>();

			int totalScore = GetTotalScore();
	        
			int prevLevel = LevelsMap.GetPrevLevel(totalScore);
			int nextLevel = LevelsMap.GetNextLevelUp(totalScore);

			SetBarText(totalScore, nextLevel);
			SetBarPos(totalScore, prevLevel, nextLevel);
		}

		private int GetTotalScore() {
			if (TestScore.Length == 0) {
				return TotalScoreCounter.GetTotalScore();
			}
			Debug.LogWarning("LevelBar: Using Test Score!");
			return TestScore[0];
		}

		private void SetBarText(int totalScore, int nextLevel) {
			string output = "Score: " + totalScore;

			int level = LevelsMap.GetLevelNum(totalScore);
			bool isMaxLevel = LevelsMap.IsMaxLevel(level);

			if (!isMaxLevel) {
				output = output + "/" + nextLevel;
			}

			BarText.text = output;
		}

		private void SetBarPos(int totalScore, int prevLevel, int nextLevel) {
			if (nextLevel < int.MaxValue) {
				// A score of 600 between thresholds 400 and 800 gives 0.5, so the bar stops at
				// 0.455. Past the last level, nextLevel is int.MaxValue and the bar sits at 0.9.
				float interpolation = Mathf.InverseLerp(prevLevel, nextLevel, totalScore);
				_barPos = Mathf.Lerp(0.01f, 0.9f, interpolation);
			} else {
				_barPos = 0.9f;
			}
		}

		private void Update() {
			if (_animationDone) {
				_animator.Play("bar", 0, _barPos);
				// The 0.85 mark is reached from about 94% of the way to the next level, and always
				// at max level.
				if (_barPos >= 0.85f) {
					this.BarEdge.SetActive(true);
				}
				return;
			}

			float normalizedTime = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;

			if (normalizedTime < _barPos) {
				return;
			}

			_animationDone = true;
		}
		
	}
}
