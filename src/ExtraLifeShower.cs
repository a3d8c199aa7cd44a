/*
 * Shows ExtraLifeMsg when Reviver raises OnExtraLife, after calling TextHider.HideTexts.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class ExtraLifeShower : MonoBehaviour
    {
        public GameObject ExtraLifeMsg;

        private void OnEnable()
        {
            Reviver.OnExtraLife += ShowExtraLifeMsg;
        }

        private void OnDisable()
        {
            Reviver.OnExtraLife -= ShowExtraLifeMsg;
        }
        private void ShowExtraLifeMsg()
        {
            TextHider.HideTexts();
            ExtraLifeMsg.SetActive(true);
        }
    }
