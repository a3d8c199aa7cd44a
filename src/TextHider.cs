/*
 * Static broadcast point: calling HideTexts notifies every current subscriber and does nothing
 * when none are registered.
 */
using UnityEngine;

public class TextHider : MonoBehaviour
{

    public delegate void HideTextsDelegate();

    public static event HideTextsDelegate OnHideTexts;

    public static void HideTexts()
    {
        if (OnHideTexts != null)
        {
            OnHideTexts();
        }
    }

}
