/*
 * An insertion-ordered table pairing each boss with a power-up type. OrderedDictionary stores keys
 * and values as object, so readers must cast them.
 */
using System.Collections.Specialized;

namespace assets.scripts {
	public static class BossToPowerUpMap {
		
		public static readonly OrderedDictionary Bosses = new OrderedDictionary {
			{ Boss.ZigZag, PowerUps.Type.ExtraLife },
			{ Boss.Blackout, PowerUps.Type.ScoreX2 },
			{ Boss.Portals, PowerUps.Type.ScoreX2 },
			{ Boss.Curves, PowerUps.Type.ExtraLife },
			{ Boss.Hungry, PowerUps.Type.ExtraLife },
			{ Boss.Flipper, PowerUps.Type.ScoreX2 },
			{ Boss.Cerberus, PowerUps.Type.SuperBall },
			{ Boss.Cannon, PowerUps.Type.SuperBall },
		};
	}
}
