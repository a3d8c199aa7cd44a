/*
 * FireEvent notifies all static OnDone listeners first, then this instance's OnInstanceDone
 * listeners.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class MenuInAnimationDone : MonoBehaviour {
	public static event Action OnDone;
	[CanBeNull]
	public event Action OnInstanceDone;

	public void FireEvent() {
		if (OnDone != null) {
			OnDone();
		}
		if (OnInstanceDone != null) {
			OnInstanceDone();
		}
	}

}
