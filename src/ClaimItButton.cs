/*
 * Relays a button press to any listeners of the static OnClick event.
 */
using UnityEngine;

public class ClaimItButton : MonoBehaviour {
    public static event System.Action OnClick;

    public void Click() {
        if (OnClick != null) {
            OnClick();
        }
    }
}
