/*
 * Each frame, Update sets every Image and SpriteRenderer under this object to a tinted or a normal
 * look, depending on Grey. While grey, MakeGrey assigns _currMaterial, which starts as
 * GreyScaleMaterial; FlashRed switches it to RedScaleMaterial for half a second. While not grey,
 * MakeColorful clears the Image materials and gives the sprites SpritesDefault. Excluded objects
 * keep whatever material they had.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class GreyScaler : MonoBehaviour
{
    public bool Grey;
    public Material GreyScaleMaterial, RedScaleMaterial, SpritesDefault;

    public List<Image> ExcludeImages;
    public List<string> ExcludeGameObjectNames;

    private Material _currMaterial;

    private void Awake()
    {
        _currMaterial = GreyScaleMaterial;
    }

    [UsedImplicitly]
    private void Start()
    {
        if (Grey)
            MakeGrey();
    }

    [UsedImplicitly]
    private void Update()
    {
        if (!Grey)
        {
            MakeColorful();
        }
        else
        {
            MakeGrey();
        }
    }

    public void FlashRed()
    {
        _currMaterial = RedScaleMaterial;
        StartCoroutine(StopRedFlash());
    }

    private IEnumerator StopRedFlash()
    {
        // Update picks up the restored material on the next frame. A second FlashRed within the
        // half second still ends the red 0.5 s after the first flash.
        yield return new WaitForSeconds(.5f);

        _currMaterial = GreyScaleMaterial;
    }

    private void MakeGrey()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            // && binds tighter than ||, so the name check runs even when ExcludeImages is null.
            if (ExcludeImages != null && ExcludeImages.Contains(image) ||
                ExcludeGameObjectNames.Contains(image.gameObject.name))
                continue;
            image.material = _currMaterial;
        }

        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            // SpriteRenderers can be excluded only by GameObject name.
            if (ExcludeGameObjectNames.Contains(spriteRenderer.gameObject.name))
                continue;

            spriteRenderer.material = _currMaterial;
        }
    }

    private void MakeColorful()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            if (ExcludeImages != null && ExcludeImages.Contains(image) ||
                ExcludeGameObjectNames.Contains(image.gameObject.name))
                continue;
            // A null material makes the Image fall back to its default UI material.
            image.material = null;
        }

        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            if (ExcludeGameObjectNames.Contains(spriteRenderer.gameObject.name))
                continue;

            spriteRenderer.material = SpritesDefault;
        }
    }
}
