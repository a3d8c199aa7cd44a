/*
 * Keeps a totem shown only when it fits the selection: the impossible totem only in impossible
 * mode, any other only in normal mode when its Boss matches the selected one.
 */
using UnityEngine;

public class BossBtnTotem : MonoBehaviour {
    public Boss Boss;
    public bool IsImpossible;

    private void OnEnable() {
        NextBossSelector.OnBossSelected += ToggleTotem;
    }

    private void OnDisable() {
        NextBossSelector.OnBossSelected -= ToggleTotem;
    }

    public void ToggleTotem(Boss boss, bool isImpossibleMode, bool isLocked) {
        if (IsImpossible) {
            if (isImpossibleMode) {
                return;
            }
            gameObject.SetActive(false);
            return;
        }

        if (isImpossibleMode || Boss != boss) {
            gameObject.SetActive(false);
        }
    }
}
