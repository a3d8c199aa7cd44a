/*
 * Reveals an unlocked marker for one player avatar. On Awake it walks up the parent chain to the
 * nearest PlayerAvatarUnlocker and remembers that unlocker's avatar. When a new-avatar-unlocked
 * event names that avatar, the first child is activated.
 */
using UnityEngine;

namespace assets.scripts
{
    public class UnlockedShower : MonoBehaviour
    {
        private PlayerAvatar _playerAvatar;

        void OnEnable()
        {
            PlayerUnlockedEvent.OnNewPlayerUnlocked += ShowIfNeeded;
        }

        void OnDisable()
        {
            PlayerUnlockedEvent.OnNewPlayerUnlocked -= ShowIfNeeded;
        }

        private void Awake()
        {
            PlayerAvatarUnlocker playerAvatarUnlocker = null;
            var parent = transform;

            // The walk starts from the direct parent, not this object, and moves up one level per
            // pass; an ancestor carrying PlayerAvatarUnlocker is required for it to end.
            while (playerAvatarUnlocker == null)
            {
                parent = parent.parent;
                playerAvatarUnlocker = parent.GetComponent<PlayerAvatarUnlocker>();
                if (playerAvatarUnlocker == null)
                {
                    continue;
                }
                _playerAvatar = playerAvatarUnlocker.PlayerAvatar;
            }
        }

        private void ShowIfNeeded(PlayerAvatar playeravatar)
        {
            if (_playerAvatar != playeravatar)
            {
                return;
            }

            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
