/*
 * Swaps the sprite of the Image on this GameObject to NewSprite when the assigned Menu raises
 * OnInstanceDone, listening only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeImageOnMenuIn : MonoBehaviour {
    public MenuInAnimationDone Menu;
    public Sprite NewSprite;

    private void OnEnable() {
        Menu.OnInstanceDone += ChangeImage;
    }

    private void OnDisable() {
        Menu.OnInstanceDone -= ChangeImage;
    }

    private void ChangeImage() {
        var image = GetComponent<Image>();
        image.sprite = NewSprite;
    }
}
