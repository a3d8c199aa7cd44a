/*
 * Keeps the current ball sticky: first the assigned ball at start, then each ball that BossLevel
 * announces, and clears the flag on disable. Ball must be set before Start runs, and a replaced
 * ball keeps its sticky flag.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace assets.scripts {
	public class MakeSticky : MonoBehaviour {
		[CanBeNull] public Ball Ball;

		public void Start() {
			Ball.IsSticky = true;
		}

		[UsedImplicitly]
		private void OnEnable() {
			BossLevel.OnNewBall += SetBall;
		}

		[UsedImplicitly]
		private void OnDisable() {
			BossLevel.OnNewBall -= SetBall;
			Ball.IsSticky = false;
		}

		private void SetBall(GameObject newBall) {
			this.Ball = newBall.GetComponent<Ball>();
			Ball.IsSticky = true;
		}
	}
}
