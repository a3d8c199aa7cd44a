/*
 * Turns the end of a circular snap into an avatar selection after SelectDelay, dropping it if a
 * pan move arrives during the wait. Every surviving snap raises OnDelayedSnap, while OnSnapSelect
 * fires only when the avatar differs from the last one, which starts as the avatar stored in the
 * database.
 */
using System;
using System.Collections;
using assets.scripts;
using UnityEngine;

public class SnapSelector : MonoBehaviour {
    public static event Action<PlayerAvatar> OnDelayedSnap;
    public static event SnapSelect OnSnapSelect;
    public delegate void SnapSelect(PlayerAvatar playerAvatar);

    public float SelectDelay;
    PlayerAvatar _prevSelection;
    bool _moved;

    void OnEnable() {
        CircleSnapper.OnSnapEnd += SelectPlayer;
        TouchRotator.OnPanMove += CancelSelect;
    }

    void OnDisable() {
        CircleSnapper.OnSnapEnd -= SelectPlayer;
        TouchRotator.OnPanMove -= CancelSelect;
    }

    void Start() {
        _prevSelection = PlayerSelector.GetSelectedAvatarFromDb();
    }

    void CancelSelect(GameObject o) {
        _moved = true;
    }

    void SelectPlayer(CircleSnapper circleSnapper, float angle) {
        // The flag is shared by all pending waits, so a new snap end also lets any earlier wait
        // still running go through.
        _moved = false;
        StartCoroutine(DelayedSelect(circleSnapper, angle));
    }

    IEnumerator DelayedSelect(CircleSnapper circleSnapper, float angle) {
        yield return new WaitForSeconds(SelectDelay);
        if (_moved) {
            yield break;
        }

        // The angle divided by the segment size, truncated, gives the enum index; for example
        // angle 135 with AngleSize 45 gives index 3.
        var index = (int)(angle / circleSnapper.AngleSize);
        var selectedAvatar = (PlayerAvatar)index;

        // Always do the OnDelayedSnap event for any snap.
        if (OnDelayedSnap != null) {
            OnDelayedSnap(selectedAvatar);
        }

        if (_prevSelection == selectedAvatar) {
            yield break;
        }

        // Stored before the subscriber check so the last selection is remembered even with no
        // listeners.
        _prevSelection = selectedAvatar;

        if (OnSnapSelect == null) {
            yield break;
        }

        OnSnapSelect(selectedAvatar);
    }
}
