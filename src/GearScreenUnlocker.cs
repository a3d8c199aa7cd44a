/*
 * Subscribes to both slot types' OnShowChange events and applies the reported state to each slot's
 * visuals. Locked slots are greyed, and the glow follows the selection state.
 */
using JetBrains.Annotations;
using UnityEngine;

public class GearScreenUnlocker : MonoBehaviour {
    public delegate void ShowChangeAction(GreyScaler greyScaler, GameObject glow, bool isLocked, bool isSelected);

    [UsedImplicitly]
    void OnEnable() {
        GearScreenBat.OnShowChange += ShowChangeHandler;
        GearScreenBall.OnShowChange += ShowChangeHandler;
    }

    [UsedImplicitly]
    void OnDisable() {
        GearScreenBat.OnShowChange -= ShowChangeHandler;
        GearScreenBall.OnShowChange -= ShowChangeHandler;
    }

    /// <summary>
    /// Order matters here: ShowLocked sets the glow first, then ShowSelected overwrites it, so the
    /// glow ends up matching isSelected alone.
    /// </summary>
    private static void ShowChangeHandler(GreyScaler greyScaler, GameObject glow, bool isLocked, bool isSelected) {
        ShowLocked(isLocked, greyScaler, glow);
        ShowSelected(isSelected, glow);
    }

    private static void ShowSelected(bool isSelected, GameObject glow) {
        glow.SetActive(isSelected);
    }

    private static void ShowLocked(bool isLocked, GreyScaler greyScaler, GameObject glow) {
        greyScaler.Grey = isLocked;
        glow.SetActive(isLocked);
    }
}
