/*
 * Drives a progress bar by moving the "bar" animation to a normalized time taken from the wall's
 * normalized position.
 */
using UnityEngine;

public class InGameBossProgressBar : MonoBehaviour
{
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // Sets the bar to time 0 before any position update arrives.
        _animator.Play("bar", 0, 0);
    }

    private void OnEnable()
    {
        WallFaceChanger.OnNormalizedWallPositionChange += UpdateBar;
    }

    private void OnDisable()
    {
        WallFaceChanger.OnNormalizedWallPositionChange -= UpdateBar;
    }

    private void UpdateBar(float pos)
    {
        // For example, pos 0.5 gives 0.5/1.11 ≈ 0.45; pos 0 gives 0.90, which is above 0.89 and
        // snaps to 0.99; pos 1 clamps to 0.01.
        float norm = Mathf.Clamp((1 - pos) / 1.11f, .01f, .99f);
        if (norm > .89f)
            norm = .99f;

        _animator.Play("bar", 0, norm);
    }
}
