/*
 * On an unlock popup request, activates the first child popup matching the avatar; if none
 * matches, nothing is shown.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class MissionPopUpShower : MonoBehaviour
{
    [UsedImplicitly]
    void OnEnable()
    {
        PlayerAvatarUnlocker.OnShowPopUp += ShowPopUp;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        PlayerAvatarUnlocker.OnShowPopUp -= ShowPopUp;
    }

    private void ShowPopUp(PlayerAvatar playeravatar)
    {
        // Passing true includes inactive children, which is what hidden popups are.
        MissionPopUp[] popUps = GetComponentsInChildren<MissionPopUp>(true);
        foreach (MissionPopUp popup in popUps)
        {
            if (popup.PlayerAvatar != playeravatar) continue;
            popup.gameObject.SetActive(true);
            return;
        }
    }
}
