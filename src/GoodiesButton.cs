using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a pressed look for PressedTime seconds, enables the arm effector and raises
/// OnButtonPressed to every subscriber.
/// </summary>
public class GoodiesButton : MonoBehaviour
{
    public AudioSource ButtonSound;
    public SpriteRenderer SpriteRenderer;
    public Sprite Pressed;
    public float PressedTime;
    public Transform PressedTransform;
    public static event ButtonPressedAction OnButtonPressed;
    public delegate void ButtonPressedAction();

    public AreaEffector2D ArmEffector;

    private Sprite _origSprite;
    private Vector3 _origPosition;

    public void PressButton()
    {
        ButtonSound.Play();
        
        // Captured on every press, so a second press inside PressedTime stores the pressed sprite
        // and position as the originals.
        _origSprite = SpriteRenderer.sprite;
        var position = gameObject.transform.position;
        _origPosition = new Vector3(position.x, position.y, position.z);

        gameObject.transform.position = PressedTransform.position;
        gameObject.transform.localScale = PressedTransform.localScale;
        SpriteRenderer.sprite = Pressed;

        StartCoroutine(ReleasePress());

        ArmEffector.enabled = true;
        if (OnButtonPressed != null) OnButtonPressed();
    }

    private IEnumerator ReleasePress()
    {
        yield return new WaitForSeconds(PressedTime);

        gameObject.transform.position = _origPosition;
        // Restores scale to one rather than a saved value, so a button placed at another scale
        // changes size after its first press.
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        SpriteRenderer.sprite = _origSprite;
    }
}
