using System;
using UnityEngine;
// ReSharper disable once CheckNamespace
    // ReSharper disable once InconsistentNaming
    public class ExtraLifeAnimation : MonoBehaviour
    {
        public static event Action OnExtraLifeAnimationFinished;

        public void Deactivate()
        {
            // Listeners hear about the end before the object is deactivated.
            if (OnExtraLifeAnimationFinished != null) OnExtraLifeAnimationFinished();
            gameObject.SetActive(false);
        }
    }
