using JetBrains.Annotations;
using UnityEngine;
using assets.scripts;

public class BallSpriteReplacer : MonoBehaviour
{
    public BallSprite BallSprite;
    public Color Color;

    [UsedImplicitly]
    private void OnEnable()
    {
        // The event is hooked only when this sprite is the saved choice when enabled.
        var ball = BallSelector.GetSelectedFromDb();
        if (ball != BallSprite)
            return;

        Ball.OnBallStart += ReplaceSprite;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        // Unhooked whatever the choice is now, as it may have changed since OnEnable.
        Ball.OnBallStart -= ReplaceSprite;
    }

    private void ReplaceSprite(SpriteRenderer spriterenderer)
    {
        spriterenderer.color = Color;
    }
}
