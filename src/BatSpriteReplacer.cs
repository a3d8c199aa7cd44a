/*
 * Gives bats the sprites assigned here, but only on the instance whose BatSprite equals the
 * selection read from the store. On enable, that instance attaches its handlers to the static
 * start events of Bat, FreeBat and WinnerBat. It detaches them on disable, so the bat objects that
 * start in between get the chosen sprites.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class BatSpriteReplacer : MonoBehaviour {
    public BatSprite BatSprite;
    public Sprite[] Sprites;
    public Sprite FreeBatSprite;
    public Sprite WinnerBatSprite;

    [UsedImplicitly]
    void OnEnable() {
        BatSprite selectedBat = BatSelector.GetSelectedBatFromDb();
        if (selectedBat != BatSprite) {
            return;
        }

        Bat.OnBatStart += ReplaceSprites;
        FreeBat.OnFreeBatStart += ReplaceFreeBat;
        WinnerBat.OnWinnerBatStart += ReplaceWinnerBat;
    }

    [UsedImplicitly]
    void OnDisable() {
        BatSprite selectedBat = BatSelector.GetSelectedBatFromDb();
        if (selectedBat != BatSprite) {
            return;
        }

        Bat.OnBatStart -= ReplaceSprites;
        FreeBat.OnFreeBatStart -= ReplaceFreeBat;
        WinnerBat.OnWinnerBatStart -= ReplaceWinnerBat;
    }

    /// <summary>
    /// Renderer i takes Sprites[i] for indices 0 to 3, so both arrays need at least four entries; a
    /// shorter one throws IndexOutOfRangeException.
    /// </summary>
    private void ReplaceSprites(SpriteRenderer[] spriteRenderers) {
        spriteRenderers[0].sprite = Sprites[0];
        spriteRenderers[1].sprite = Sprites[1];
        spriteRenderers[2].sprite = Sprites[2];
        spriteRenderers[3].sprite = Sprites[3];
    }

    private void ReplaceFreeBat(SpriteRenderer spriterenderer) { spriterenderer.sprite = FreeBatSprite; }

    private void ReplaceWinnerBat(SpriteRenderer spriterenderer) { spriterenderer.sprite = WinnerBatSprite; }
}
