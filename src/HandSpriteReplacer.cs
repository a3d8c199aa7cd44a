/*
 * At Start, copies the sprite of the child named hand_new from the selected avatar's sprite folder
 * into this object's SpriteRenderer.
 */
using UnityEngine;
using assets.scripts;

public class HandSpriteReplacer : MonoBehaviour
{
    private void Start()
    {
        ReplaceHandSprite();
    }

    private void ReplaceHandSprite()
    {
        PlayerAvatar avatar = PlayerSelector.GetSelectedAvatarFromDb();
        GameObject spritesFolder = PlayerSpriteReplacer.GetSelectedPlayer(avatar);

        // Inactive children are searched too; if there is no hand_new, the sprite is left
        // unchanged.
        SpriteRenderer[] comps = spritesFolder.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer comp in comps)
        {
            if (comp.gameObject.name != "hand_new")
                continue;

            GetComponent<SpriteRenderer>().sprite = comp.sprite;
            return;
        }

        return;
    }
}
