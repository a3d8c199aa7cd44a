/*
 * Drives one bat slot on the gear screen. A tap selects the bat through BatSelector, or raises the
 * gear pop-up if the bat is locked. Taps are ignored while a pop-up is open. At Start and after
 * each bat selection, the slot reports its lock and selection state through OnShowChange.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class GearScreenBat : MonoBehaviour {
    public BatSprite BatSprite;
    public GameObject Glow;
    public GreyScaler GreyScaler;
    public AudioSource SelectSound;
    public AudioSource LockedSound;

    private bool _popUpShowing;

    /// <summary>
    /// The event is static, so one subscription covers every bat slot.
    /// </summary>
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
        BatSelector.Select(BatSprite);
    }

    [UsedImplicitly]
    void OnEnable() {
        BatSelector.OnBatSelected += BatSelectedHandler;
        GearPopUp.OnShowPopUp += ShowPopUpHandler;
        MissionPopUpButton.OnHidePopUp += HidePopUpHandler;
    }

    [UsedImplicitly]
    void OnDisable() {
        BatSelector.OnBatSelected -= BatSelectedHandler;
        GearPopUp.OnShowPopUp -= ShowPopUpHandler;
        MissionPopUpButton.OnHidePopUp -= HidePopUpHandler;
    }

    /// <summary>
    /// The slot recomputes its own lock and selection state instead of comparing against the bat
    /// that was selected.
    /// </summary>
    private void BatSelectedHandler(BatSprite selectedbat) {
        if (OnShowChange == null) {
            return;
        }
        OnShowChange(GreyScaler, Glow, IsLocked(), IsSelected());
    }

    [UsedImplicitly]
    void Start() {
        if (OnShowChange == null) {
            return;
        }
        OnShowChange(GreyScaler, Glow, IsLocked(), IsSelected());
    }

    private bool IsLocked() {
        return GearLocker.IsLocked(BatSprite);
    }

    private bool IsSelected() {
        return BatSelector.IsSelected(BatSprite);
    }

    /// <summary>
    /// Stays set until MissionPopUpButton fires OnHidePopUp.
    /// </summary>
    private void ShowPopUpHandler() {
        _popUpShowing = true;
    }

    private void HidePopUpHandler() {
        _popUpShowing = false;
    }
}
