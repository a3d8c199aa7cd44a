/*
 * Forwards each boss selection to all listed totems, so totems whose own handler is not attached,
 * as on inactive objects, still get the same decision.
 */
using UnityEngine;

public class BossBtnTotemsToggler : MonoBehaviour {
    public BossBtnTotem[] Totems;

    private void OnEnable() {
        NextBossSelector.OnBossSelected += ToggleCorrectTotem;
    }

    private void OnDisable() {
        NextBossSelector.OnBossSelected -= ToggleCorrectTotem;
    }

    private void ToggleCorrectTotem(Boss boss, bool isimpossiblemode, bool islocked) {
        foreach (BossBtnTotem totem in Totems) {
            totem.ToggleTotem(boss, isimpossiblemode, islocked);
        }
    }
}
