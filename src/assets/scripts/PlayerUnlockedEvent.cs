/*
 * Announces a newly unlocked avatar at start. An avatar name stored in PlayerPrefs is parsed,
 * cleared and raised once through OnNewPlayerUnlocked, and TestUnlock raises PlayerToTest before
 * that.
 */
using UnityEngine;

namespace assets.scripts
{
    public class PlayerUnlockedEvent : MonoBehaviour
    {
        public delegate void NewPlayerUnlocked(PlayerAvatar playerAvatar);

        public static event NewPlayerUnlocked OnNewPlayerUnlocked;
        public bool TestUnlock;
        public PlayerAvatar PlayerToTest;

        // Use this for initialization
        void Start () {
            if(TestUnlock)
            {
                UnlockTestPlayer();
            }
	        var avatarName = PlayerPrefs.GetString("oatsDrinkTastesGoodInTea");
	        if (string.IsNullOrEmpty(avatarName))
	        {
	            return;
	        }

	        // A name that is not a PlayerAvatar member makes Enum.Parse throw before the record is
	        // cleared, so that name stays stored.
	        var avatar = (PlayerAvatar) System.Enum.Parse(typeof (PlayerAvatar), avatarName);
		    // The stored name is cleared before the event is raised, so the unlock is announced
		    // only once and is lost if no listener is subscribed.
		    ResetLastUnlockedPlayer();
            if (OnNewPlayerUnlocked == null)
		    {
		        return;
		    }
            OnNewPlayerUnlocked(avatar);
	    }

	    static void ResetLastUnlockedPlayer()
	    {
	        PlayerPrefs.SetString("oatsDrinkTastesGoodInTea", string.Empty);
	        PlayerPrefs.Save();
	    }

        void UnlockTestPlayer()
        {
            Debug.LogWarning("Manually Unlocking : " + PlayerToTest);
            if (OnNewPlayerUnlocked != null)
            {
                OnNewPlayerUnlocked(PlayerToTest);
            }
        }
    }
}
