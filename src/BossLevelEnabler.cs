/*
 * Remembers the boss and mode from the latest boss-screen state change, then on EnableBossLevel
 * writes them through BossLevel for the next game.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class BossLevelEnabler : MonoBehaviour {
    private Boss _boss;
    private bool _isImpossible;

    private void OnEnable() {
        BossScreenState.OnStateChange += SaveBoss;
    }

    private void OnDisable() {
        BossScreenState.OnStateChange -= SaveBoss;
    }

    private void SaveBoss(BossScreenState.State state, Boss boss, bool isImpossible) {
        _boss = boss;
        _isImpossible = isImpossible;
    }

    [UsedImplicitly]
    public void EnableBossLevel() {
        // Impossible mode ignores the saved boss; before any state change, the default Boss value
        // and normal mode are used.
        if (_isImpossible) {
            BossLevel.EnableImpossibleModeBossLevel();
            return;
        }

        BossLevel.EnableSingleBossLevel(_boss);
    }
}
