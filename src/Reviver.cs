using System;
using UnityEngine;

// ReSharper disable once CheckNamespace

    /// <summary>
    /// Decides a single-player miss: an extra life left revives the ball, otherwise the player
    /// gives up and the ball misses.
    /// </summary>
    public class Reviver : MonoBehaviour
    {
        /// <summary>
        /// Static, so Ball can subscribe through its field even when it holds no reviver.
        /// </summary>
        public static event Action OnExtraLife;
        public static event Action OnGiveUp;

        public void CheckRevive()
        {
            if (ExtraLifePowerUp.Instance != null && ExtraLifePowerUp.Instance.HasExtraLife())
            {
                // The life is spent before listeners hear of it, so a second miss gives up.
                ExtraLifePowerUp.Instance.UseExtraLife();
                if (OnExtraLife != null) OnExtraLife();
                return;
            }

            if (OnGiveUp != null) OnGiveUp();
        }
    }
