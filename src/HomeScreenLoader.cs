/*
 * When PauseHomeButton raises OnGoHome, starts a fade to the splash scene and hides the pause menu
 * 0.2 seconds later.
 */
using System.Collections;
using UnityEngine;

public class HomeScreenLoader : MonoBehaviour
{
    public SceneLoader SceneLoader;
    public GameObject PauseMenu;

    private void OnEnable()
    {
        PauseHomeButton.OnGoHome += GoHomeHandler;
    }

    private void OnDisable()
    {
        PauseHomeButton.OnGoHome -= GoHomeHandler;
    }

    private void GoHomeHandler()
    {
        SceneLoader.FadeOutToScene("splash");

        StartCoroutine(DelayedRemovePause());
    }

    private IEnumerator DelayedRemovePause()
    {
        // The menu stays visible for the first 0.2 seconds of the fade.
        yield return new WaitForSeconds(.2f);

        PauseMenu.SetActive(false);
    }
}
