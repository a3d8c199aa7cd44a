using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class ShowOnFirstTime : MonoBehaviour {
    [UsedImplicitly]
    void OnEnable() {
        // Only shows the image; it never hides it again.
        FirstTimeChecker.OnFirstTime += Shower;
    }

    [UsedImplicitly]
    void OnDisable() {
        FirstTimeChecker.OnFirstTime -= Shower;
    }

    void Shower() {
        GetComponent<Image>().enabled = true;
    }
}
