/*
 * Rewrites this object's Text each time BossBtnToggler raises OnLockedUntilNumGames; for example,
 * 3 games left shows "Opens in: 3 Games".
 */
using UnityEngine;
using UnityEngine.UI;

public class HideUntilNumGamesText : MonoBehaviour
{
    private void OnEnable()
    {
        BossBtnToggler.OnLockedUntilNumGames += ChangeText;
    }

    private void OnDisable()
    {
        BossBtnToggler.OnLockedUntilNumGames -= ChangeText;
    }


    private void ChangeText(int gamesleft)
    {
        GetComponent<Text>().text = "Opens in: " + gamesleft + " Games";
    }
}
