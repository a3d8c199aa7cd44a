/*
 * When tapped, raises the static OnConsent event with this button's configured ConsentTarget and
 * Value, leaving the handling to listeners.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class ConsentBtn : MonoBehaviour {
    public static event Action<ConsentSwitch.ConsentTargetEnum, Boolean> OnConsent; 
    
    public ConsentSwitch.ConsentTargetEnum ConsentTarget;
    public bool Value;
    
    [UsedImplicitly]
    public void Tap() {
        if (OnConsent != null) {
            OnConsent(ConsentTarget, Value);
        }
    }
}
