/*
 * Shows or hides this object's first child each time the boss screen changes state, listening only
 * while the component is enabled.
 */
using UnityEngine;

public class ShowChildOnBossScreenState : MonoBehaviour {
    public BossScreenState.State State;
    public bool IsHideOnState;

    private void OnEnable() {
        BossScreenState.OnStateChange += ToggleShow;
    }

    private void OnDisable() {
        BossScreenState.OnStateChange -= ToggleShow;
    }

    void ToggleShow(BossScreenState.State state, Boss boss, bool isImpossible) {
        // XOR inverts the match: with IsHideOnState false the child shows only in State, and with
        // it true the child shows in every other state.
        bool activate = IsHideOnState ^ State == state;
        transform.GetChild(0).gameObject.SetActive(activate);
    }
}
