/*
 * Returning false tells the canvas this graphic never accepts a raycast, so pointer events pass to
 * whatever lies beneath it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IgnoreInput : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
