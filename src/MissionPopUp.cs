/*
 * Popup tied to one avatar that deactivates itself whenever any mission popup button is clicked,
 * since that hide event is static and shared.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class MissionPopUp : MonoBehaviour {

    public PlayerAvatar PlayerAvatar;

    [UsedImplicitly]
    void OnEnable()
    {
        MissionPopUpButton.OnHidePopUp += HideSelf;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        MissionPopUpButton.OnHidePopUp -= HideSelf;        
    }

    private void HideSelf()
    {
        gameObject.SetActive(false);
    }
}
