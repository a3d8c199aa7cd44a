/*
 * Enables this object's Image when FirstTimeChecker raises its first-time event while the
 * component is enabled; nothing here hides it again.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class ShowOnFirstTime : MonoBehaviour {
    [UsedImplicitly]
    void OnEnable() {
        FirstTimeChecker.OnFirstTime += ShowImage;
    }

    [UsedImplicitly]
    void OnDisable() {
        FirstTimeChecker.OnFirstTime -= ShowImage;
    }

    void ShowImage() {
        GetComponent<Image>().enabled = true;
    }
}
