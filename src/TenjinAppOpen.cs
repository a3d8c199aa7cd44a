/*
 * Ties the Tenjin connection to the player's consent. On scene start it routes to the consent
 * scene if the consent check has not been shown, otherwise it reports the app open. ReportAppOpen
 * can also be called on its own: it checks consent again, sets opt-in or opt-out from the Tenjin
 * consent switch, and only then connects.
 */
using UnityEngine;

public class TenjinAppOpen : MonoBehaviour
{
    public SceneLoader SceneLoader;

	void Start () {
	    if (!ConsentHandler.Instance.DidShowConsentCheck())
	    {
	        SceneLoader.SlowFadeOutToScene("consent_check");
	        return;
	    }

	    ReportAppOpen();
	}

    public static void ReportAppOpen()
    {
        bool didShowConsentCheck;
        // An exception while reading consent is treated the same as consent not yet shown, so no
        // connection is attempted.
        try
        {
            didShowConsentCheck = ConsentHandler.Instance.DidShowConsentCheck();
        }
        catch (System.Exception)
        {
            didShowConsentCheck = false;
        }

	    if (!didShowConsentCheck)
	    {
	        Debug.LogError("Tenjin: attempting to connect before consent was set, skipping");
	        return;
	    }

        try
        {
	        var tenjin = Tenjin.getInstance("YOUR_TENJIN_API_KEY");

            // Consent is applied before Connect, and a failure in either step is only logged, so
            // the caller carries on.
            SetConsent(tenjin);

	        tenjin.Connect();
	    }
        catch (System.Exception)
        {
	        Debug.LogError("Tenjin Error");
	    }
    }

    static void SetConsent(BaseTenjin instance)
    {
        var isConsent = ConsentHandler.Instance.IsConsent(ConsentSwitch.ConsentTargetEnum.Tenjin);

        if (isConsent)
        {
            instance.OptIn();
        }
        else
        {
            instance.OptOut();
        }
    }
}
