using System.Collections.Specialized;

namespace assets.scripts
{
	/// <summary>
	/// Single-game score each avatar's mission has to pass, keyed by avatar in ascending order, the
	/// same form as LevelsMap and WhackFromAboveMap.
	/// </summary>
	public static class ScoresMap
	{
		public static readonly OrderedDictionary Scores;

		static ScoresMap()
		{
			Scores = new OrderedDictionary();
			Scores.Add(PlayerAvatar.SprinterSue, 50);
			Scores.Add(PlayerAvatar.MightyMax, 150);
		}
	}
}
