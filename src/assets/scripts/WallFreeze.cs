/*
 * Static calls that raise the freeze or unfreeze events; with no subscribers, each call does
 * nothing.
 */
using UnityEngine;

/// allows to freeze and unfreeze the wall.
namespace assets.scripts
{
	public class WallFreeze : MonoBehaviour {

		public delegate void Freeze();
		public static event Freeze OnFreezeWall;
		public static event Freeze OnUnfreezeWall;

		public static void FreezeWall(){

			if (OnFreezeWall == null)
				return;

			OnFreezeWall ();
		}

		public static void UnFreezeWall(){
			if (OnUnfreezeWall == null)
				return;

			OnUnfreezeWall ();
		}


	}
}
