/*
 * Deactivates this object when FirstTimeChecker raises OnFirstTime; OnDisable then unsubscribes it
 * until it is enabled again.
 */
using JetBrains.Annotations;
using UnityEngine;

public class HideOnFirstTime : MonoBehaviour
{
    [UsedImplicitly]
    private void OnEnable()
    {
        FirstTimeChecker.OnFirstTime += Hider;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        FirstTimeChecker.OnFirstTime -= Hider;
    }

    private void Hider()
    {
        gameObject.SetActive(false);
    }
}
