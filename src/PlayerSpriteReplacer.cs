/*
 * Reskins this object's sprites to match a chosen avatar. It finds the Player object with that
 * avatar, then copies each sprite onto the child renderer of this object that has the same
 * GameObject name. The avatar comes from the first TestPlayer entry when one is set, otherwise
 * from the stored selection. Replacement runs on Start and on each enable, but only while
 * AutoReplace is set.
 */
using System;
using System.Collections.Generic;
using assets.scripts;
using UnityEngine;

public class PlayerSpriteReplacer : MonoBehaviour
{
    public bool AutoReplace;
    public PlayerAvatar[] TestPlayer;

    void Start()
    {
        AutoReplaceSprites();
    }

    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the first activation replaces sprites
        // twice; later re-enables refresh them again.
        AutoReplaceSprites();
    }

    private void AutoReplaceSprites()
    {
        if(!AutoReplace)
        {
            return;
        }
        var player = TestPlayer.Length > 0
            ? TestPlayer[0]
            : PlayerSelector.GetSelectedAvatarFromDb();
        ReplaceSprites(player);
    }

    public void ReplaceSprites(PlayerAvatar selectedType)
    {
        Debug.Log("========================--===-=-=-=-");
        Debug.Log("selectedType: " + selectedType);
        var selected = GetSelectedPlayer(selectedType);
        Debug.Log("selected: " + selected.name);
        CopySpritesFromSelected(selected);
        Debug.Log("========================--===-=-=-=-");
    }

    public static GameObject GetSelectedPlayer(PlayerAvatar selectedType)
    {
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets, so the first
        // Player with a matching avatar can be a disabled or prefab object; if no Player matches,
        // the method throws.
        var players = Resources.FindObjectsOfTypeAll<Player>();
        for (var i = 0; i < players.Length; i++)
        {
            if(players[i].PlayerAvatar != selectedType)
            {
                continue;
            }
            return players[i].gameObject;
        }
        throw new Exception("GameObject not found for Player: " + selectedType);
    }

    private void CopySpritesFromSelected(GameObject selected)
    {
        var sourceSpriteRenderers = 
            selected.GetComponentsInChildren<SpriteRenderer>(true);
        var targetSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

        Array.Sort(sourceSpriteRenderers, new GameObjectNameComparer());
        Array.Sort(targetSpriteRenderers, new GameObjectNameComparer());

        Debug.Log(sourceSpriteRenderers.Length);
        Debug.Log(targetSpriteRenderers.Length);

        for (var sourceIndex = 0; 
            sourceIndex < sourceSpriteRenderers.Length; 
            sourceIndex++)
        {
            var sourceGameObjectName = 
                sourceSpriteRenderers[sourceIndex].gameObject.name;
            if (sourceGameObjectName.StartsWith("bat"))
            {
                /// spiker has a child for arms so skip it
                continue;
            }

            SpriteRenderer targetSpriteRenderer = null;
            // A source renderer with no sprite is skipped, which leaves the target's sprite
            // unchanged rather than cleared.
            if(sourceSpriteRenderers[sourceIndex].sprite == null)
            {
                Debug.Log("sourceSprite == null for: " + 
                    sourceGameObjectName);
                continue;
            }

            // The match is the first target whose name equals the source name exactly, including
            // case. For example, a source "head" with a sprite sets the sprite of the first target
            // named "head", and a source with no such target is only logged.
            for (int targetIndex = 0; 
                targetIndex < targetSpriteRenderers.Length; 
                targetIndex++)
            {
                var targetGameObjectName = 
                    targetSpriteRenderers[targetIndex].gameObject.name;
                if (targetGameObjectName != sourceGameObjectName)
                {
                    continue;
                }
                targetSpriteRenderer = targetSpriteRenderers[targetIndex];
                break;
            }
            if(targetSpriteRenderer == null)
            {
                Debug.Log("targetSprite == null for: " + 
                    sourceGameObjectName);
                continue;
            }
            targetSpriteRenderer.sprite = 
                sourceSpriteRenderers[sourceIndex].sprite;
        }
    }

    public class GameObjectNameComparer : IComparer<SpriteRenderer>
    {
        public int Compare(SpriteRenderer x, SpriteRenderer y)
        {
            return String.Compare(
                x.gameObject.name, 
                y.gameObject.name);
        }
    }
}
