/*
 * Opens the given URL through Application.OpenURL, callable from a scene object.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
