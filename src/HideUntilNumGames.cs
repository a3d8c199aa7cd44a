/*
 * Destroys this object when BossBtnToggler raises OnLockedUntilNumGames; the games-left count is
 * ignored.
 */
using UnityEngine;

public class HideUntilNumGames : MonoBehaviour
{
    private void OnEnable()
    {
        BossBtnToggler.OnLockedUntilNumGames += Hide;
    }

    private void OnDisable()
    {
        BossBtnToggler.OnLockedUntilNumGames -= Hide;
    }


    private void Hide(int gamesleft)
    {
        Destroy(gameObject);
    }
}
