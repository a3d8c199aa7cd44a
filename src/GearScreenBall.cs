/*
 * Drives one ball slot on the gear screen. A tap either selects the ball through BallSelector or,
 * if the ball is still locked, raises the gear pop-up. While a pop-up is open, taps are ignored
 * through a flag that GearPopUp sets and MissionPopUpButton clears. At Start, and after any ball
 * selection, the slot sends its lock and selection state through OnShowChange.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class GearScreenBall : MonoBehaviour {
    public BallSprite BallSprite;
    public GameObject Glow;
    public GreyScaler GreyScaler;
    public AudioSource SelectSound;
    public AudioSource LockedSound;

    /// <summary>
    /// This is true between a GearPopUp show and a MissionPopUpButton hide, and it blocks Select.
    /// </summary>
    private bool _popUpShowing;

    public static event GearScreenUnlocker.ShowChangeAction OnShowChange;

    public void Select() {
        if (_popUpShowing) {
            return;
        }
        if (IsSelected()) {
            return;
        }
        if (IsLocked()) {
            GearPopUp.FireOnShowPopUp();
            return;
        }
        SelectSound.Play();
        BallSelector.Select(BallSprite);
    }

    [UsedImplicitly]
    void OnEnable() {
        BallSelector.OnBallSelected += BallSelectedHandler;
        GearPopUp.OnShowPopUp += ShowPopUpHandler;
        MissionPopUpButton.OnHidePopUp += HidePopUpHandler;
    }

    [UsedImplicitly]
    void OnDisable() {
        BallSelector.OnBallSelected -= BallSelectedHandler;
        GearPopUp.OnShowPopUp -= ShowPopUpHandler;
        MissionPopUpButton.OnHidePopUp -= HidePopUpHandler;
    }

    /// <summary>
    /// Every slot handles every ball selection, not just its own. This lets the previously selected
    /// slot refresh as well.
    /// </summary>
    private void BallSelectedHandler(BallSprite selectedBall) {
        if (OnShowChange == null) {
            return;
        }
        OnShowChange(GreyScaler, Glow, IsLocked(), IsSelected());
    }

    [UsedImplicitly]
    void Start() {
        // If nothing has subscribed by Start, the slot's initial state is not sent.
        if (OnShowChange == null) {
            return;
        }
        Debug.Log(BallSprite + ": " + IsLocked() + ", " + IsSelected());
        OnShowChange(GreyScaler, Glow, IsLocked(), IsSelected());
    }

    private bool IsLocked() {
        return GearLocker.IsLocked(BallSprite);
    }

    private bool IsSelected() {
        return BallSelector.IsSelected(BallSprite);
    }

    private void ShowPopUpHandler() {
        _popUpShowing = true;
    }

    private void HidePopUpHandler() {
        _popUpShowing = false;
    }
}
