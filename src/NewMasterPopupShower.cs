/*
 * Shows the new-unlock popup at start, once per unlock, clearing and saving the flag before the
 * popup appears.
 */
using UnityEngine;

public class NewMasterPopupShower : MonoBehaviour 
{
    public GameObject NewMasterPopUp;

    void Start()
    {
        if (PlayerPrefs.GetInt(MissionListener.NewPlayerUnlockedKey) != 1)
        {
            return;
        }
        PlayerPrefs.SetInt(MissionListener.NewPlayerUnlockedKey, 0);
        PlayerPrefs.Save();
        NewMasterPopUp.SetActive(true);
    }
}
