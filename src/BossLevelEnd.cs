using System.Collections;
using assets.scripts;
using UnityEngine;

public class BossLevelEnd : MonoBehaviour {

    public SceneLoader SceneLoader;
    private const float EndDelay = 6f;
    private bool _endAfterExplode;

    private void OnEnable() {
        BossLevel.OnBossLevelCompleteAfterExplode += PrepareToEndLevel;
        WallDestroyer.OnBossDestroyed += EndLevel;
    }

    private void OnDisable() {
        BossLevel.OnBossLevelCompleteAfterExplode -= PrepareToEndLevel;
        WallDestroyer.OnBossDestroyed -= EndLevel;
    }

    private void PrepareToEndLevel(Boss boss, bool isImpossibleMode) {
        // Only the first completion is recorded, so a boss defeat is saved and reported once.
        if (_endAfterExplode) {
            return;
        }

        _endAfterExplode = true;

        if (isImpossibleMode) {
            DefeatedBosses.SaveImpossibleModeDefeated();
            EventReporter.ReportEvent("imp_mode_defeated");
            return;
        }

        DefeatedBosses.SaveBossDefeated(boss);
        EventReporter.ReportEvent(boss + "_defeated");
    }

    private void EndLevel(Boss obj) {
        // A boss destruction before completion is ignored, so destroying a single boss in
        // impossible mode does not end the run.
        if (!_endAfterExplode) {
            return;
        }

        StartCoroutine(LoadBossScreen());
    }

    private IEnumerator LoadBossScreen() {
        // Waits a fixed 6 s before fading back to the boss screen.
        yield return new WaitForSeconds(EndDelay);
        SceneLoader.FadeOutToScene("boss_challenge");
    }
}
