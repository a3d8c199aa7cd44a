/*
 * Drives one avatar tile in a selection screen. On Start it finds the tile's lock child and shows
 * the greyed, locked and selected states from the stored unlock and selection data. Selection
 * comes from a direct Select call or from a snap event naming this tile's avatar, and a locked
 * avatar raises the pop-up event instead of being selected. Saving a selection goes through
 * PlayerSelector, whose selection event makes every other enabled tile hide its selected marker.
 */
using System;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAvatarUnlocker : MonoBehaviour
{
    public GreyScaler GreyScaler;
    public Image Selected;
    public PlayerAvatar PlayerAvatar;
    public AudioSource SelectSound;
    public AudioSource LockedSound;
    public delegate void ShowPopUp(PlayerAvatar playerAvatar);
    public static event ShowPopUp OnShowPopUp;

    private GameObject _lock;

    [UsedImplicitly]
    void OnEnable()
    {
        PlayerSelector.OnPlayerSelected += PlayerSelectedHandler;
        // Every enabled tile adds this empty handler, so OnShowPopUp has a listener while this
        // tile is enabled, which lets a locked avatar in Select take the pop-up path.
        OnShowPopUp += ShowPopUpHandler;
        MissionPopUpButton.OnHidePopUp += HidePopUpHandler;
        SnapSelector.OnSnapSelect += HandleSnapSelect;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        PlayerSelector.OnPlayerSelected -= PlayerSelectedHandler;
        OnShowPopUp -= ShowPopUpHandler;
        MissionPopUpButton.OnHidePopUp -= HidePopUpHandler;
        SnapSelector.OnSnapSelect -= HandleSnapSelect;
    }

    [UsedImplicitly]
    void Start()
    {
        _lock = FindChildLockBFS(transform);
        ShowLocked(IsLocked());
        ShowSelected(IsSelected());
    }

    private static GameObject FindChildLockBFS(Transform transform)
    {
        // Hack to get around clickable child label in UI
        foreach(var child in transform.GetComponentsInChildren<Transform>())
        {
            // Names are compared in lower case, so "Lock" or "LOCK" also match; the search covers
            // active descendants and this transform itself, and the first match wins.
            if (child.gameObject.name.ToLower() == "lock")
            {
                return child.gameObject;
            }
        }

        // Things got wonky, so do BFS search on grand children
        foreach (Transform child in transform.GetComponentsInChildren<Transform>())
        {
            if (child == transform)
            {
                continue;
            }
            return FindChildLockBFS(child);
        }
        throw new Exception("Lock not found");
    }

    void HandleSnapSelect(PlayerAvatar playeravatar)
    {
        if(PlayerAvatar != playeravatar)
        {
            return;
        }
        Select();
    }

    public void Select()
    {
        // Re-selecting the current avatar does nothing, so the select sound does not replay for
        // it.
        if (IsSelected())
        {
            return;
        }
        if (IsLocked() && OnShowPopUp != null)
        {
            OnShowPopUp(PlayerAvatar);
            return;
        }
        // Saves the choice and raises OnPlayerSelected; other tiles then hide their marker, and
        // this tile sets its own marker on the next line.
        PlayerSelector.Select(PlayerAvatar);
        ShowSelected(true);
        SelectSound.Play();
    }

    void ShowSelected(bool isSelected)
    {
        Selected.enabled = isSelected;
    }

    void ShowLocked(bool isLocked)
    {
        GreyScaler.Grey = isLocked;
        _lock.SetActive(isLocked);
    }

    bool IsSelected()
    {
        return PlayerSelector.IsSelected(PlayerAvatar);
    }

    bool IsLocked()
    {
        return MissionListener.IsLocked(PlayerAvatar);
    }

    void PlayerSelectedHandler(PlayerAvatar selectedavatar)
    {
        if (PlayerAvatar != selectedavatar)
        {
            ShowSelected(false);
        }
    }

    void ShowPopUpHandler(PlayerAvatar playeravatar)
    {
        //do nothing
    }

    void HidePopUpHandler()
    {
        //do nothing
    }
}
