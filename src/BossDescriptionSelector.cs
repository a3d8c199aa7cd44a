/*
 * Shows the description of the boss named by each BossScreenState change, or the single
 * impossible-mode text, in this object's Text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossDescriptionSelector : MonoBehaviour {
    public BossDescription[] BossDescriptions;

    [Multiline] public string ImpossibleModeDescription;

    [Serializable]
    public struct BossDescription {
        public Boss Boss;
        public string Text;
    }

    private void OnEnable() {
        BossScreenState.OnStateChange += SelectText;
    }

    private void OnDisable() {
        BossScreenState.OnStateChange -= SelectText;
    }

    private void SelectText(BossScreenState.State state, Boss boss, bool isImpossibleMode) {
        Text text = GetComponent<Text>();
        if (isImpossibleMode) {
            text.text = ImpossibleModeDescription;
            return;
        }

        // The first entry for the boss wins; a boss with no entry leaves the Text unchanged and
        // throws NotSupportedException.
        foreach (BossDescription bossDescription in BossDescriptions) {
            if (bossDescription.Boss != boss) {
                continue;
            }

            text.text = bossDescription.Text;
            return;
        }

        throw new NotSupportedException("No text mapping found for boss: " + boss);
    }
}
