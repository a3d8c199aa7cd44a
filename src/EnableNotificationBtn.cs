/*
 * Passes a button Click on to any OnClick subscribers and does nothing when there are none.
 */
using System;
// ReSharper disable once CheckNamespace
    public class EnableNotificationBtn : UnityEngine.MonoBehaviour
    {
        public static event Action OnClick;
        public void Click()
        {
            if (OnClick != null) OnClick();
        }
    }
