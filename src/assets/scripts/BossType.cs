/*
 * Tags a game object with the Boss value assigned to it.
 */
using UnityEngine;

namespace assets.scripts {
	public class BossType : MonoBehaviour {
		public Boss Boss;
	}
}
