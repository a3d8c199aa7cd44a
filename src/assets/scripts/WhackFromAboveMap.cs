using UnityEngine;
using System.Collections.Specialized;

//Maps the points you get when smashing a oppenent
namespace assets.scripts
{
	public static class WhackFromAboveMap {

		/// <summary>
		/// Keeps insertion order. Add throws if the same avatar is added twice.
		/// </summary>
		public static readonly OrderedDictionary Whacks;
	
		static WhackFromAboveMap(){
			Whacks = new OrderedDictionary ();
			Whacks.Add (PlayerAvatar.PlayBoy,10);
			Whacks.Add (PlayerAvatar.FrankFooter,30);
		}
	}

}
