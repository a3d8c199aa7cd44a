// ReSharper disable once CheckNamespace

using assets.scripts;
using UnityEngine;

    // ReSharper disable once InconsistentNaming
    public class DestoryWithBoss : MonoBehaviour {
        /// <summary>
        /// Read from the sibling BossType in Start; until then it holds the enum's default value.
        /// </summary>
        private Boss _boss;
        private void OnEnable()
        {
            WallDestroyer.OnBossDestroyed += DestroyIfBossDestroyed;
        }
        private void OnDisable()
        {
            WallDestroyer.OnBossDestroyed -= DestroyIfBossDestroyed;
        }
        private void Start()
        {
            _boss = GetComponent<BossType>().Boss;
        }
        private void DestroyIfBossDestroyed(Boss boss)
        {
            // The destruction of other bosses is ignored; a matching boss removes this whole
            // GameObject.
            if (_boss != boss) return;
            Destroy(gameObject);
        }
    }
