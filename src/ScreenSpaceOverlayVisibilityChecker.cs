using UnityEngine;

/// <summary>
/// Tells whether its rect lies wholly on screen at the canvas's current scale. Meant for a rect
/// on a Screen Space - Overlay canvas, where world positions are screen pixels.
/// </summary>
public class ScreenSpaceOverlayVisibilityChecker : MonoBehaviour
{
    public bool IsVisible
    {
        get
        {
            var rectTransform = GetComponent<RectTransform>();
            var scaleFactor = GetComponentInParent<Canvas>().scaleFactor;

            // The pivot sits at the rect's position; the rect spans sizeDelta canvas units scaled
            // to pixels by the canvas. Example: a 100 wide rect with pivot 0.5 at x 540 and scale
            // 2 spans 440 to 640.
            Vector3 position = rectTransform.position;
            var size = rectTransform.sizeDelta * scaleFactor;
            var pivot = rectTransform.pivot;

            var left = position.x - size.x * pivot.x;
            var bottom = position.y - size.y * pivot.y;
            var right = left + size.x;
            var top = bottom + size.y;

            return left >= 0 && bottom >= 0 && right <= Screen.width && top <= Screen.height;
        }
    }
}
