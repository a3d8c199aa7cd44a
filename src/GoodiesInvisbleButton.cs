/*
 * Forwards a click to the linked GoodiesButton, then destroys its own object.
 */
using UnityEngine;

public class GoodiesInvisbleButton : MonoBehaviour
{
    public GoodiesButton GoodiesButton;

    public void OnClick()
    {
        GoodiesButton.PressButton();
        Destroy(gameObject);
    }
}
