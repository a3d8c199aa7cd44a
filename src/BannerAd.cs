using System.Collections;
using UnityEngine;

public class BannerAd : MonoBehaviour
{
    public float ShowDelay;
    public bool ShowBanner;

    private void OnEnable()
    {
        GameOverParent.OnGameOverUiWillShow += MoveBannerToTop;
        // On short screens the banner is hidden instead of moved.
        PushAboveBanner.OnScreenTooShortForBanner += HideBanner;
    }

    private void OnDisable()
    {
        GameOverParent.OnGameOverUiWillShow -= MoveBannerToTop;
        PushAboveBanner.OnScreenTooShortForBanner -= HideBanner;
    }

    void Start()
    {
        if (ShowBanner)
        {
            Debug.Log("SHOW BANNER");
            StartCoroutine(DelayedShowBanner());
        }
        else
        {
            HideBanner();
        }
    }

    private IEnumerator DelayedShowBanner()
    {
        // The banner appears at the bottom after ShowDelay seconds.
        yield return new WaitForSeconds(ShowDelay);
        AdsShower.Instance.ShowBanerAtBottom();
    }

    private static void MoveBannerToTop()
    {
        AdsShower.Instance.ShowBannerAtTop();
    }

    private static void HideBanner()
    {
        Debug.Log("HIDE BANNER");
        AdsShower.Instance.HideBanner();
    }
}
