/*
 * Hides and disables this button whenever TouchRotator reports movement, and after SnapSelector's
 * delayed snap re-enables and shows it only if the snapped avatar is unlocked.
 */
using assets.scripts;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTapButtonToggler : MonoBehaviour
{
    private Button _button;
    private Image _image;

    void Awake()
    {
        _button = GetComponent<Button>();
        _image = _button.image;
    }
    void OnEnable()
    {
        TouchRotator.OnDidMove += DisableButtonOnMove;
        SnapSelector.OnDelayedSnap += ToggleButtonOnSelect;
    }

    void OnDisable()
    {
        TouchRotator.OnDidMove -= DisableButtonOnMove;
        SnapSelector.OnDelayedSnap -= ToggleButtonOnSelect;
    }

    void DisableButtonOnMove()
    {
        SetImageAlpha(0);
        _button.enabled = false;
    }
    void ToggleButtonOnSelect(PlayerAvatar playerAvatar)
    {
        if(MissionListener.IsLocked(playerAvatar))
        {
            SetImageAlpha(0);
            _button.enabled = false;
        }
        else
        {
            _button.enabled = true;
            SetImageAlpha(1);
        }
    }

    void SetImageAlpha(float alpha)
    {
        // Color is a struct, so the alpha is changed on a copy and the whole color is assigned
        // back; alpha 0 makes the image invisible while it keeps its place in the layout.
        var color = _image.color;
        color.a = alpha;
        _image.color = color;
    }
}
