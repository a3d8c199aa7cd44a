using System.Collections;
using assets.scripts;
using UnityEngine;

public class BossLevelEnd : MonoBehaviour {

    public SceneLoader SceneLoader;
    private const float EndDelay = 6f;
    private bool _endAfterExplode;
    private bool _isDefeatSaved;
    private Boss _boss;
    private bool _isImpossibleMode;

    private void OnEnable() {
        BossLevel.OnBossLevelCompleteAfterExplode += PrepareToEndLevel;
        WallDestroyer.OnBossDestroyed += EndLevel;
    }

    private void OnDisable() {
        BossLevel.OnBossLevelCompleteAfterExplode -= PrepareToEndLevel;
        WallDestroyer.OnBossDestroyed -= EndLevel;
    }

    private void PrepareToEndLevel(Boss boss, bool isImpossibleMode) {
        // Only the first completion is kept. The defeat is saved once the boss is destroyed, as
        // Cerberus takes more hits after the smash that completes the level.
        if (_endAfterExplode) {
            return;
        }

        _endAfterExplode = true;
        _boss = boss;
        _isImpossibleMode = isImpossibleMode;
    }

    private void EndLevel(Boss destroyedBoss) {
        // A boss destruction before completion is ignored, so destroying a single boss in
        // impossible mode does not end the run. The defeat is saved and reported once.
        if (!_endAfterExplode || _isDefeatSaved) {
            return;
        }

        _isDefeatSaved = true;
        StartCoroutine(LoadBossScreen());

        if (_isImpossibleMode) {
            DefeatedBosses.SaveImpossibleModeDefeated();
            EventReporter.ReportEvent("imp_mode_defeated");
            return;
        }

        DefeatedBosses.SaveBossDefeated(_boss);
        EventReporter.ReportEvent(_boss + "_defeated");
    }

    private IEnumerator LoadBossScreen() {
        // Waits a fixed 6 s before fading back to the boss screen.
        yield return new WaitForSeconds(EndDelay);
        SceneLoader.FadeOutToScene("boss_challenge");
    }
}
