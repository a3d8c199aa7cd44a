/*
 * Plays the "down_up" animation trigger when the goodies button is pressed, and passes a
 * yellow-screen signal on to listeners of OnYellowScreenShowing.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BallChain : MonoBehaviour
{
    public delegate void YellowScreenShowingAction();
    public static event YellowScreenShowingAction OnYellowScreenShowing;

    [UsedImplicitly]
    private void OnEnable()
    {
        GoodiesButton.OnButtonPressed += ButtonPressedHandler;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        GoodiesButton.OnButtonPressed -= ButtonPressedHandler;
    }

    private void ButtonPressedHandler()
    {
        GetComponent<Animator>().SetTrigger("down_up");
    }

    private void YellowScreenShowing()
    {
        if (OnYellowScreenShowing == null)
            return;
        OnYellowScreenShowing();
    }
}
