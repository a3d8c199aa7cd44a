using UnityEngine;

/// <summary>
/// Shows the win screen. Player calls it every frame while in its won state, so only the first
/// call shows it.
/// </summary>
public class WinScreenHandler : MonoBehaviour
{
    public GameObject WinScreen;

    public void ShowWinScreen()
    {
        if (WinScreen.activeSelf) return;
        Debug.Log("Show Win Screen");
        WinScreen.SetActive(true);
    }
}
