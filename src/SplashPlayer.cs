/*
 * Deactivates this object on Awake unless its PlayerAvatar is the currently selected one.
 */
using JetBrains.Annotations;
using UnityEngine;

public class SplashPlayer : MonoBehaviour {
    public assets.scripts.PlayerAvatar PlayerAvatar;

    [UsedImplicitly]
    void Awake() {
        if (PlayerSelector.IsSelected(PlayerAvatar)) {
            return;
        }

        gameObject.SetActive(false);
    }
}
