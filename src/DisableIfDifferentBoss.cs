/*
 * Removes its GameObject when a boss level starts unless it matches. With IsImpossibleMode set, it
 * survives only in impossible mode; otherwise it survives only for the same Boss outside
 * impossible mode.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace
    public class DisableIfDifferentBoss : MonoBehaviour
    {
        public Boss Boss;
        public bool IsImpossibleMode;

        private void OnEnable()
        {
            assets.scripts.BossLevel.OnBossLevelStart += DisableIfNeeded;
        }

        private void OnDisable()
        {
            assets.scripts.BossLevel.OnBossLevelStart -= DisableIfNeeded;
        }

        private void DisableIfNeeded(Boss boss, bool isImpossibleMode)
        {
            if (IsImpossibleMode)
            {
                if(isImpossibleMode) return;
                Destroy(gameObject);
            }

            if (Boss != boss || isImpossibleMode) Destroy(gameObject);
        }
    }
