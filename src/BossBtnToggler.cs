/*
 * Hides a boss button variant according to games played and the lock state NextBossSelector
 * reports, and raises OnLockedUntilNumGames with how many games remain.
 */
using UnityEngine;

public class BossBtnToggler : MonoBehaviour {
    public bool IsLocked;

    public delegate void LockedUntilNumGames(int gamesLeft);

    public static event LockedUntilNumGames OnLockedUntilNumGames;

    private const int MinGamesToUnlock = 3;

    private void OnEnable() {
        NextBossSelector.OnBossSelected += ToggleBtn;
        NextBossSelector.OnNoBossSelected += HideBtn;
    }

    private void OnDisable() {
        NextBossSelector.OnBossSelected -= ToggleBtn;
        NextBossSelector.OnNoBossSelected -= HideBtn;
    }

    private void ToggleBtn(Boss boss, bool isimpossiblemode, bool islocked) {
        int gameCount = GameCounter.GetGameCount();
        // Before three games only the locked variant stays and reports the shortfall: with one
        // game played it raises the event with 3 - 1 = 2.
        if (gameCount < MinGamesToUnlock) {
            if (!IsLocked) {
                HideBtn();
            } else if (OnLockedUntilNumGames != null) {
                OnLockedUntilNumGames(MinGamesToUnlock - gameCount);
            }

            return;
        }

        // From then on the variant whose IsLocked differs from the reported state is hidden, so
        // only the matching one remains.
        if (IsLocked != islocked) {
            HideBtn();
        }
    }

    private void HideBtn() { gameObject.SetActive(false); }
}
