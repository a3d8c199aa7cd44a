using System;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Decides at Start whether a bottom banner fits the screen. Where it does, moves this UI up by the
/// banner's height so the banner does not cover it; on a screen too short, the banner is to be
/// hidden and the UI stays where it is. Either way the UI is in place once the canvas has shrunk to
/// fit (ShrinkCanvasUntilFullyVisible), and OnPushedAboveBanner then tells so.
/// </summary>
public class PushAboveBanner : MonoBehaviour
{
    public static event Action OnScreenBigEnoughForBanner;
    public static event Action OnScreenTooShortForBanner;
    public static event Action OnPushedAboveBanner;

    /// <summary>
    /// Smallest screen height over width that leaves room for a bottom banner, e.g. 1.8.
    /// </summary>
    public float MinHeightToWidthRatio;

    /// <summary>
    /// Banner height as a fraction of the screen height, e.g. 0.08.
    /// </summary>
    public float BannerHeightToScreenHeight;

    [UsedImplicitly]
    private void OnEnable()
    {
        ShrinkCanvasUntilFullyVisible.OnCanvasShrinkDone += HandleCanvasShrinkDone;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        ShrinkCanvasUntilFullyVisible.OnCanvasShrinkDone -= HandleCanvasShrinkDone;
    }

    [UsedImplicitly]
    private void Start()
    {
        var heightToWidth = (float)Screen.height / Screen.width;
        if (heightToWidth < MinHeightToWidthRatio)
        {
            if (OnScreenTooShortForBanner != null) OnScreenTooShortForBanner();
        }
        else
        {
            if (OnScreenBigEnoughForBanner != null) OnScreenBigEnoughForBanner();
            PushUp();
        }
    }

    /// <summary>
    /// The menu ball that waits for this signal (MoveBallToPlaceAndShowAfterMenuIn) stores the shrink
    /// factor from the canvas's own event, which comes after this static one, so the signal follows
    /// on the next frame.
    /// </summary>
    private void HandleCanvasShrinkDone(float shrinkFactor)
    {
        ShrinkCanvasUntilFullyVisible.OnCanvasShrinkDone -= HandleCanvasShrinkDone;
        Invoke(nameof(SignalInPlace), 0f);
    }

    private void SignalInPlace()
    {
        if (OnPushedAboveBanner != null) OnPushedAboveBanner();
    }

    /// <summary>
    /// The UI sits on a screen space overlay canvas, where positions are in screen pixels.
    /// </summary>
    private void PushUp()
    {
        var rectTransform = GetComponent<RectTransform>();
        var bannerHeight = Screen.height * BannerHeightToScreenHeight;
        rectTransform.position += new Vector3(0f, bannerHeight, 0f);
    }
}
