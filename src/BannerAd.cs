/*
 * Shows the ad banner at the bottom after a delay, or hides it when ShowBanner is off. It moves
 * the banner to the top when the game-over UI appears, and hides it for good once the screen is
 * reported too short.
 */
using System.Collections;
using UnityEngine;

public class BannerAd : MonoBehaviour
{
    public float ShowDelay;
    public bool ShowBanner;

    private bool _isScreenTooShort;

    private void OnEnable()
    {
        GameOverParent.OnGameOverUiWillShow += MoveBannerToTop;
        PushAboveBanner.OnScreenTooShortForBanner += HideBannerOnShortScreen;
    }

    private void OnDisable()
    {
        GameOverParent.OnGameOverUiWillShow -= MoveBannerToTop;
        PushAboveBanner.OnScreenTooShortForBanner -= HideBannerOnShortScreen;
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
        // The banner appears at the bottom after ShowDelay seconds, unless the screen is too short.
        yield return new WaitForSeconds(ShowDelay);
        if (_isScreenTooShort) yield break;
        AdsShower.Instance.ShowBanerAtBottom();
    }

    private static void MoveBannerToTop()
    {
        // This does not check the short-screen flag, so game over can still show the banner at the
        // top.
        AdsShower.Instance.ShowBannerAtTop();
    }

    private void HideBannerOnShortScreen()
    {
        // The flag makes a delayed show that is still pending skip, so the banner stays hidden.
        _isScreenTooShort = true;
        HideBanner();
    }

    private static void HideBanner()
    {
        Debug.Log("HIDE BANNER");
        AdsShower.Instance.HideBanner();
    }
}
