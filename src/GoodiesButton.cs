/*
 * Runs one press of a button. PressButton plays the sound, moves and scales the object to
 * PressedTransform's pose and shows the Pressed sprite. It also enables ArmEffector and raises the
 * static OnButtonPressed event. A ReleasePress coroutine then waits PressedTime seconds and puts
 * back the saved sprite, position and scale. Those saved fields are the only state the two methods
 * share.
 */
using System.Collections;
using UnityEngine;

public class GoodiesButton : MonoBehaviour
{
    public AudioSource ButtonSound;
    public SpriteRenderer SpriteRenderer;
    public Sprite Pressed;
    public float PressedTime;
    public Transform PressedTransform;
    /// <summary>
    /// Static, so every subscriber hears presses from every GoodiesButton instance.
    /// </summary>
    public static event ButtonPressedAction OnButtonPressed;
    public delegate void ButtonPressedAction();

    public AreaEffector2D ArmEffector;

    private Sprite _origSprite;
    private Vector3 _origPosition;
    private Vector3 _origScale;

    public void PressButton()
    {
        ButtonSound.Play();
        
        // Captured only while the button is up, so a second press inside PressedTime keeps the
        // originals.
        if (SpriteRenderer.sprite != Pressed)
        {
            _origSprite = SpriteRenderer.sprite;
            var position = gameObject.transform.position;
            _origPosition = new Vector3(position.x, position.y, position.z);
            _origScale = gameObject.transform.localScale;
        }

        gameObject.transform.position = PressedTransform.position;
        gameObject.transform.localScale = PressedTransform.localScale;
        SpriteRenderer.sprite = Pressed;

        // Each press starts its own coroutine, so with overlapping presses the first release
        // happens PressedTime after the first press.
        StartCoroutine(ReleasePress());

        ArmEffector.enabled = true;
        if (OnButtonPressed != null) OnButtonPressed();
    }

    private IEnumerator ReleasePress()
    {
        yield return new WaitForSeconds(PressedTime);

        gameObject.transform.position = _origPosition;
        gameObject.transform.localScale = _origScale;
        SpriteRenderer.sprite = _origSprite;
    }
}
