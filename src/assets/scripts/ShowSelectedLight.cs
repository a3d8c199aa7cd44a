/*
 * Sets this object's Animator to "selected" or "reset" depending on whether the avatar of the
 * nearest ancestor PlayerAvatarUnlocker is the selected one, both at Awake and on each selection
 * event.
 */
using assets.scripts;
using UnityEngine;

namespace assets.scripts {
public class ShowSelectedLight : MonoBehaviour {
    PlayerAvatar _playerAvatar;
    Animator _animator;

    void OnEnable() {
        PlayerSelector.OnPlayerSelected += ShowLight;
    }

    void OnDisable() {
        PlayerSelector.OnPlayerSelected -= ShowLight;
    }

    void Awake() {
        _animator = GetComponent<Animator>();

        // Find PlayerAvatarUnlocker in parent to get the PlayerAvatar.
        PlayerAvatarUnlocker unlocker = null;
        var trans = transform;
        // Walks up from the parent until an unlocker is found, so some ancestor must have one.
        while (unlocker == null) {
            trans = trans.parent;
            unlocker = trans.GetComponent<PlayerAvatarUnlocker>();

            if (unlocker == null) {
                continue;
            }

            _playerAvatar = unlocker.PlayerAvatar;
        }

        // At Awake only the selected avatar's light gets a trigger; the others keep their default
        // animation state.
        if (!PlayerSelector.IsSelected(_playerAvatar)) {
            return;
        }

        ShowLight(_playerAvatar);
    }

    void ShowLight(PlayerAvatar selectedavatar) {
        // Every light receives each selection event, so the previously selected one gets "reset".
        var active = _playerAvatar == selectedavatar;
        _animator.SetTrigger(active ? "selected" : "reset");
    }
}
}
