/*
 * Shows the name and the locked or unlocked description of one avatar tile, and animates them in
 * or out as the selection changes. Start finds the title and subtitle children, takes the avatar
 * from the PlayerAvatarUnlocker on the same object, fills both texts and replays the stored
 * selection. After that, the selection and snap events drive the show and hide triggers.
 */
using assets.scripts;
using UnityEngine;
using UnityEngine.UI;

public class PlayerText : MonoBehaviour
{
    public string PlayerName;
    [TextArea]
    public string LockedText;

    [TextArea]
    public string UnlockedText;

    public bool ForceLockedText;
    private PlayerAvatar _playerAvatar;
    private GameObject _title;
    private GameObject _subTitle;

    private Animator _animator;
    private bool _prevActive;

    void OnEnable()
    {
        PlayerSelector.OnPlayerSelected += HandleSelected;
        SnapSelector.OnSnapSelect += HandleSelected;
    }


    void OnDisable()
    {
        PlayerSelector.OnPlayerSelected -= HandleSelected;
        SnapSelector.OnSnapSelect -= HandleSelected;
    }

    void HandleSelected(PlayerAvatar playeravatar)
    {
        // Events raised before Start has found the children are ignored, because the animator and
        // avatar are not set yet either.
        if(_title == null || _subTitle == null)
        {
            return;
        }
        var active = _playerAvatar == playeravatar;
        // Show fires only on the change from inactive to active, while hide fires on every event
        // for another avatar; for example, two snaps onto this avatar give a single show.
        if (active && !_prevActive)
        {
            _animator.SetTrigger("show");
        }
        else if (!active)
        {
            _animator.SetTrigger("hide");
        }
        _prevActive = active;
    }

    // Use this for initialization
    // ReSharper disable once UnusedMember.Local
    void Start ()
	{
	    _title = GetChildByName("title");
	    _subTitle = GetChildByName("subtitle");
	    _playerAvatar = GetComponent<PlayerAvatarUnlocker>().PlayerAvatar;
        _animator = GetComponent<Animator>();

	    var title = _title.GetComponentInChildren<Text>();
	    title.text = PlayerName.ToUpper();
		
	    var subtitle = _subTitle.GetComponentInChildren<Text>();
	    subtitle.text = GetLockedText(_playerAvatar);

	    PlayerAvatar selected = PlayerSelector.GetSelectedAvatarFromDb();
        HandleSelected(selected);
	}

    GameObject GetChildByName(string childName)
    {
        foreach (Transform child in transform.GetComponentsInChildren<Transform>())
        {
            // Only the child's name is lowered, so childName must be given in lower case to match.
            if (child.gameObject.name.ToLower() != childName)
            {
                continue;
            }
            return child.gameObject;
        }
        return null;
    }


    private string GetLockedText(PlayerAvatar playerAvatar)
    {
        if(playerAvatar == PlayerAvatar.Ball)
        {
            return UnlockedText;
        }
        // Ball always gets UnlockedText without a newline. Other avatars get a leading newline,
        // and unlocked text only when the avatar is unlocked and not forced, so ForceLockedText
        // shows LockedText even for an unlocked avatar.
        return "\n" + (!IsLocked(playerAvatar) && !ForceLockedText ? UnlockedText : LockedText);
    }

    private static bool IsLocked(PlayerAvatar playerAvatar)
    {
        return MissionListener.IsLocked(playerAvatar);
    }
}
