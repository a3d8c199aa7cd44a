/*
 * Decides at start whether this pop-up stays; if not, it raises OnNoPopUp and destroys the pop-up.
 * When the player taps it, it raises OnPopUpClick and shows a rewarded video after a short delay.
 * On reward it fades to the goodies machine scene a second later.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

public class PopUp : MonoBehaviour
{
    public SceneLoader SceneLoader;
    public bool ShowForTesting;
    public int OddsToShowPopUpOneToX;
    public const string DidShowKey = "datPoptja30iphone";

    public delegate void PopupAction();

    public static event PopupAction OnPopUp;
    public delegate void NoPopupAction();

    public static event NoPopupAction OnNoPopUp;

    public delegate void PopUpClickedAction();

    public static event PopUpClickedAction OnPopUpClick;

    [UsedImplicitly]
    // ReSharper disable once UnusedMember.Local
	void Start () {
	if(ShouldShow())
	{
	    return;
	}
        if(OnNoPopUp != null)
        {
            OnNoPopUp();
        }
	    Destroy(gameObject);
	}

	bool ShouldShow()
	{
	    if(ShowForTesting)
	    {
	       return true;
	    }

	    if (!AdsShower.IsRewardedVideoReady())
	    {
	        return false;
	    }
	    if (GearLocker.UnlockedAll())
	    {
	        return false;
	    }
        if (PlayerPrefs.GetInt(DidShowKey) == 1)
        {
            // After the first showing the chance is one in OddsToShowPopUpOneToX, because the
            // integer Range excludes its maximum; for example, a value of 5 gives results 0 to 4
            // and a 20 percent chance.
            return Random.Range(0, OddsToShowPopUpOneToX) == 0;
        }
        Debug.Log("Popup never shown, will show");
        // The first-shown flag reads 0 until PopUpShown saves 1, so the first eligible run always
        // shows.
        return true;
	}

    public void PopUpShown()
    {
        if(OnPopUp != null)
        {
            OnPopUp();
        }
        if (PlayerPrefs.GetInt(DidShowKey) == 1)
        {
            return;
        }
        Debug.Log("Popup shown, saving");
       PlayerPrefs.SetInt(DidShowKey, 1);
       PlayerPrefs.Save();
    }


    public void LoadGoodiesMachine()
    {
        if (OnPopUpClick != null)
        {
            OnPopUpClick();
        }
        // Invoke looks the method up by its name string, so renaming ShowAd breaks this 0.6 second
        // delayed call.
        Invoke("ShowAd", 0.6f);
        
    }

    private void ShowAd()
    {
        AdsShower.Instance.ShowRewardedVideoAd(GiveReward, null);
    }

    void GiveReward()
    {
        StartCoroutine(DelayedLoadGoodiesMachine());
    }

    IEnumerator DelayedLoadGoodiesMachine()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("Rewarded ad was successfully shown!");
        SceneLoader.FadeOutToScene("goodies_machine_2");
    }
}
