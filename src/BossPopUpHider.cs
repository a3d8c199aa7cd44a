/*
 * Removes the boss pop-up object in response to other scripts' events: when the selected boss is
 * locked, when no boss is selected, when a boss level is flagged, or when another pop-up opens.
 */
using UnityEngine;

public class BossPopUpHider : MonoBehaviour {

	public GameObject BossPopUp;

	private void OnEnable() {
		NextBossSelector.OnBossSelected += DestroyBossPopUpIfLocked;
		NextBossSelector.OnNoBossSelected += DestroyBossPopUp;
		assets.scripts.BossLevel.OnIsBossLevel += DestroyBossPopUp;
		PopUp.OnPopUp += DestroyBossPopUp;
	}

	private void OnDisable() {
		NextBossSelector.OnBossSelected -= DestroyBossPopUpIfLocked;
		NextBossSelector.OnNoBossSelected -= DestroyBossPopUp;
		assets.scripts.BossLevel.OnIsBossLevel -= DestroyBossPopUp;
		PopUp.OnPopUp -= DestroyBossPopUp;
	}

	/// <summary>
	/// Only a locked boss removes the pop-up; selecting an unlocked boss leaves it in place.
	/// </summary>
	private void DestroyBossPopUpIfLocked(Boss boss, bool isimpossiblemode, bool islocked) {
		if (!islocked) {
			return;
		}
		DestroyBossPopUp();
	}

	private void DestroyBossPopUp() {
		Destroy(BossPopUp);
	}
}
