using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the fade out, then loads the named scene after the fade's delay. Only the first request
/// counts, since some callers ask every frame until the scene changes.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public GameObject FadeOutObj;
    public float FadeOutTime = 1f;
    public float SlowFadeOutTime = 2f;

    private bool _isLoading;

    public void FadeOutToScene(string sceneName)
    {
        StartFadeOut(sceneName, FadeOutTime);
    }

    public void SlowFadeOutToScene(string sceneName)
    {
        StartFadeOut(sceneName, SlowFadeOutTime);
    }

    private void StartFadeOut(string sceneName, float delay)
    {
        if (_isLoading) return;
        _isLoading = true;

        if (FadeOutObj != null) FadeOutObj.SetActive(true);
        StartCoroutine(LoadSceneAfter(sceneName, delay));
    }

    private static IEnumerator LoadSceneAfter(string sceneName, float delay)
    {
        // Real time, so a scene left from a paused or slowed game still loads.
        yield return new WaitForSecondsRealtime(delay);
        SceneManager.LoadScene(sceneName);
    }
}
