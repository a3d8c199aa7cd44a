/*
 * Holds ascending score thresholds keyed by the avatar each one unlocks. Every lookup scans them
 * in insertion order, so the thresholds must stay ascending.
 */
using System.Collections.Specialized;

namespace assets.scripts {
	public static class LevelsMap {
		public static readonly OrderedDictionary Levels;

		static LevelsMap() {
			OrderedDictionary levels = new OrderedDictionary();
			levels.Add(PlayerAvatar.FluffyDog, 150);
			levels.Add(PlayerAvatar.NinjaNeil, 400);
			levels.Add(PlayerAvatar.PirateJack, 800);
			levels.Add(PlayerAvatar.FiveEyes, 1200);
			levels.Add(PlayerAvatar.BuzzArmstrong, 1600);
			levels.Add(PlayerAvatar.JungleJumper, 2000);
			levels.Add(PlayerAvatar.LeroyB, 2500);
			levels.Add(PlayerAvatar.MummyMia, 5000);
			Levels = levels;
		}

		public static int GetNextLevelUp(int totalScore) {
			foreach (int next in Levels.Values) {
				// The comparison is strictly greater, so a score equal to a threshold counts as
				// reached: a score of 400 gives 800.
				if (next > totalScore) {
					return next;
				}
			}
			return int.MaxValue;
		}

		public static int GetPrevLevel(int totalScore) {
			int prev = 0;
			foreach (int next in Levels.Values) {
				if (next > totalScore) {
					return prev;
				}
				prev = next;
			}
			// At 5000 or more this returns int.MaxValue rather than the last threshold; below 150
			// it returns 0.
			return int.MaxValue;
		}

		public static int GetLevelNum(int totalScore) {
			// Returns the 1-based index of the first threshold above the score: 0-149 gives 1,
			// 2500-4999 gives 8, and 5000 or more gives 9, the only value that IsMaxLevel accepts.
			int level = 0;
			foreach (int unused in Levels.Values) {
				level++;
				int next = (int) Levels[level - 1];
				if (next > totalScore) {
					return level;
				}
			}
			return level = level + 1;
		}

		public static bool IsMaxLevel(int level) {
			return level > Levels.Count;
		}
	}
}
