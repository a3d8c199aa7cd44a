/*
 * Gives a wall a number of lives that explosions use up. Each explosion lowers Lifes and reports
 * the remaining count. When none remain, it announces the defeated Boss unless IgnoreEvent is set,
 * then destroys the wall object.
 */
using System;
using UnityEngine;

namespace assets.scripts
{
    public class WallDestroyer : MonoBehaviour
    {
        public Boss Boss;
        public bool IgnoreEvent;
        public int Lifes = 1;
        public static event Action<Boss> OnBossDestroyed;
        public static event Action<int> OnWallLostLife;

        void OnEnable()
        {
            WallExploder.OnExplode += DestroySelf;
        }

        void OnDisable()
        {
            WallExploder.OnExplode -= DestroySelf;
        }

        void DestroySelf()
        {
            // With Lifes 3, three explosions report 2, 1 and 0, and the third destroys the wall;
            // the default of 1 destroys it on the first. The count is reported before the check,
            // so the final 0 is reported too.
            Lifes--;
            FireOnWallLostLife();

            if (Lifes > 0)
            {
                return;
            }

            if (OnBossDestroyed != null && !IgnoreEvent)
            {
                OnBossDestroyed(Boss);
            }

            Destroy(gameObject);
        }

        void FireOnWallLostLife()
        {
            if (OnWallLostLife != null)
            {
                OnWallLostLife(Lifes);
            }
        }
    }
}
