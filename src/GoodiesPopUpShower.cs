/*
 * While enabled, listens for GearPopUp.OnShowPopUp and then activates a MissionPopUp found among
 * its children, including inactive ones.
 */
using JetBrains.Annotations;
using UnityEngine;
using assets.scripts;

public class GoodiesPopUpShower : MonoBehaviour
{
    [UsedImplicitly]
    private void OnEnable()
    {
        GearPopUp.OnShowPopUp += ShowPopUp;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        GearPopUp.OnShowPopUp -= ShowPopUp;
    }

    private void ShowPopUp()
    {
        var comps = GetComponentsInChildren<MissionPopUp>(true);
        foreach (var comp in comps)
        {
            comp.gameObject.SetActive(true);
            // Returns after the first match, so at most one pop-up is shown.
            return;
        }
    }
}
