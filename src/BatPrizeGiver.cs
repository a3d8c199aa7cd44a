/*
 * Reacts only when the chosen bat matches this instance's BatSprite. It then shows that prize's
 * sprite and name, unlocks it and makes it the selected bat.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using assets.scripts;

public class BatPrizeGiver : MonoBehaviour
{
    public BatSprite BatSprite;
    public Sprite Sprite;
    public string Name;
    public Text Text;
    public SpriteRenderer SpriteRenderer;

    [UsedImplicitly]
    private void OnEnable()
    {
        PrizeChooser.OnBatChoosen += GivePrize;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        PrizeChooser.OnBatChoosen -= GivePrize;
    }

    private void GivePrize(BatSprite batSprite)
    {
        if(BatSprite != batSprite)
            return;

        SpriteRenderer.sprite = Sprite;
        Text.text = Name;
        GearLocker.Unlock(BatSprite);
        BatSelector.Select(BatSprite);
    }
}
