/*
 * A toggle that takes its starting state from ConsentHandler when enabled and sends each tap's new
 * value through OnConsentChange, which ConsentHandler saves.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace
    public class ConsentSwitch : MonoBehaviour
    {

        public enum ConsentTargetEnum
        {
            Tenjin
        }

        public ConsentTargetEnum ConsentTarget;

        public static event Action<ConsentTargetEnum, bool> OnConsentChange;
        private Animator _animator;
        private bool _consent;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            CheckConsent();
        }

        private void CheckConsent()
        {
            // Needs ConsentHandler.Instance to be awake already. Only the on state fires a
            // trigger, so the off look comes from the animator's default state.
            _consent = ConsentHandler.Instance.IsConsent(ConsentTarget);
            if (!_consent) return;

            _animator.SetTrigger("on");
        }

        [UsedImplicitly]
        public void Tap()
        {
            _animator.SetTrigger("tap");
            // The flag is flipped before the event is raised, so listeners receive the new value.
            _consent = !_consent;
            if (OnConsentChange != null) OnConsentChange(ConsentTarget, _consent);
        }
    }
