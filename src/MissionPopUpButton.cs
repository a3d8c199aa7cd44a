/*
 * Click raises a static hide event that every enabled popup receives.
 */
using UnityEngine;

public class MissionPopUpButton : MonoBehaviour {

    public delegate void HidePopUp();
    public static event HidePopUp OnHidePopUp;

    public void Click() 
    {
        if (OnHidePopUp != null) OnHidePopUp();
    }
}
