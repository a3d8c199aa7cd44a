using UnityEngine;

public class IgnoreInputWhenSnapping : MonoBehaviour
{
    private StoreInputHandler _inputHandler;

    private void OnEnable()
    {
        TouchRotator.OnEaseStart += IgnoreInput;
        CircleSnapper.OnSnapEnd += AllowInput;
    }

    private void OnDisable()
    {
        TouchRotator.OnEaseStart -= IgnoreInput;
        CircleSnapper.OnSnapEnd -= AllowInput;
    }

    private void Start()
    {
        _inputHandler = GetComponent<StoreInputHandler>();
    }

    /// <summary>
    /// Input stays off from the start of the carousel easing until a snap ends; without a snap end it
    /// stays off.
    /// </summary>
    private void IgnoreInput(GameObject o)
    {
        _inputHandler.ReadInput = false;
    }

    private void AllowInput(CircleSnapper circleSnapper, float angle)
    {
        _inputHandler.ReadInput = true;
    }
}
