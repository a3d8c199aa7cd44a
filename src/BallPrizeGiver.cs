/*
 * Reacts only when the chosen ball matches this instance's BallSprite. It then shows that prize's
 * sprite and name, unlocks it and makes it the selected ball.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using assets.scripts;

public class BallPrizeGiver : MonoBehaviour
{
    public BallSprite BallSprite;
    public Sprite Sprite;
    public string Name;
    public Text Text;
    public SpriteRenderer SpriteRenderer;

    [UsedImplicitly]
    private void OnEnable()
    {
        PrizeChooser.OnBallChoosen += GivePrize;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        PrizeChooser.OnBallChoosen -= GivePrize;
    }

    private void GivePrize(BallSprite ballSprite)
    {
        if (BallSprite != ballSprite)
            return;

        SpriteRenderer.sprite = Sprite;
        Text.text = Name;
        GearLocker.Unlock(BallSprite);
        BallSelector.Select(BallSprite);
    }
}
