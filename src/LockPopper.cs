/*
 * Plays the pop animation when the snap selector picks the avatar this lock belongs to.
 */
using UnityEngine;
using assets.scripts;
using JetBrains.Annotations;

public class LockPopper : MonoBehaviour {

	private PlayerAvatar _playerAvatar;

	[UsedImplicitly]
	private void Awake() {
		PlayerAvatarUnlocker unlocker = null;
		Transform t = transform;
		// The search starts at the parent, not at this object, and needs some ancestor with a
		// PlayerAvatarUnlocker; that ancestor's avatar is what Pop compares against.
		while (unlocker == null) {
			t = t.parent;
			unlocker = t.GetComponent<PlayerAvatarUnlocker>();
			if (unlocker == null) continue;
			this._playerAvatar = unlocker.PlayerAvatar;
		}
	}

	[UsedImplicitly]
	private void OnEnable() {
		SnapSelector.OnSnapSelect += Pop;
	}

	[UsedImplicitly]
	private void OnDisable() {
		SnapSelector.OnSnapSelect -= Pop;
	}

	private void Pop(PlayerAvatar playerAvatar) {
		if (playerAvatar != _playerAvatar) {
			return;
		}
		GetComponent<Animator>().SetTrigger("pop");
	}
}
