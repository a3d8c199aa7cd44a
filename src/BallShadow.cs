/*
 * Keeps a shadow under the ball's x position, at its own fixed y, and scales it by the ball's
 * height. It hides when the ball is missed, and it can be retargeted to a new ball on boss levels.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using assets.scripts;

public class BallShadow : MonoBehaviour
{
    public Transform BallTransform;
    public float ShadowSizeBottom;
    public float ShadowSizeTop;

    private const float BallYBottom = -4.16f;
    private const float BallYTop = 4.5f;
    private float _ballRange;
    private float _ballBottomDelta;

    [UsedImplicitly]
    void Start()
    {
        // The range is 4.16 + 4.5 = 8.66, measured from the lowest to the highest ball y.
        _ballRange = Math.Abs(BallYBottom) + Math.Abs(BallYTop);
        _ballBottomDelta = Math.Abs(BallYBottom);
    }

    [UsedImplicitly]
    void Update()
    {
        var newPosition = new Vector2(BallTransform.position.x, transform.position.y);
        transform.position = newPosition;

        // Maps ball y to 0 at -4.16 and to 1 at 4.5; y 0.17 gives 0.5, halfway between the two
        // sizes. Mathf.Lerp clamps the ratio, so a ball outside that range keeps the end size.
        var ratio = (BallTransform.position.y + _ballBottomDelta)/_ballRange;
        var scale = Mathf.Lerp(ShadowSizeBottom, ShadowSizeTop, ratio);

        transform.localScale = new Vector2(scale, scale);
    }

    [UsedImplicitly]
    private void OnEnable()
    {
        Ball.OnMiss += HandleBallMiss;
        BossLevel.OnNewBall += SetBall;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        Ball.OnMiss -= HandleBallMiss;
        BossLevel.OnNewBall -= SetBall;
    }

    private void HandleBallMiss()
    {
        gameObject.SetActive(false);
    }

    private void SetBall(GameObject ball)
    {
        BallTransform = ball.transform;
    }
}
