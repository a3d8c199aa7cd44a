/*
 * Animates the logo when a player is unlocked. Avatars listed in LevelsMap, which unlock by score,
 * trigger level_up, and any other avatar triggers unlocked.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class LogoAnimator : MonoBehaviour {

	[UsedImplicitly]
	private void OnEnable() {
		PlayerUnlockedEvent.OnNewPlayerUnlocked += HandleNewPlayer;
	}

	[UsedImplicitly]
	private void OnDisable() {
		PlayerUnlockedEvent.OnNewPlayerUnlocked -= HandleNewPlayer;
	}

	private void HandleNewPlayer(PlayerAvatar playeravatar) {
		Animator animator = GetComponent<Animator>();
		animator.SetTrigger(LevelsMap.Levels.Contains(playeravatar) ? "level_up" : "unlocked");
	}

}
