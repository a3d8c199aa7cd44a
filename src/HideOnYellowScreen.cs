/*
 * Deactivates this object when BallChain raises OnYellowScreenShowing; the deactivation also
 * unsubscribes it through OnDisable until it is re-enabled.
 */
using JetBrains.Annotations;
using UnityEngine;

public class HideOnYellowScreen : MonoBehaviour
{
    [UsedImplicitly]
    private void OnEnable()
    {
        BallChain.OnYellowScreenShowing += OnYellowScreenShowingHandler;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        BallChain.OnYellowScreenShowing -= OnYellowScreenShowingHandler;
    }

    private void OnYellowScreenShowingHandler()
    {
        gameObject.SetActive(false);
    }
}
