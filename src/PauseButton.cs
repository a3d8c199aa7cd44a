/*
 * Shows and hides the pause button by toggling its Button and Image components. A click raises
 * OnPauseClick and hides the button, a resume click shows it again, and the game-over UI hides it.
 * The static show and hide methods reach enabled instances through private static events that
 * those instances subscribe to.
 */
using UnityEngine.UI;

public class PauseButton : UnityEngine.MonoBehaviour
{
    public delegate void PauseClickAction();
    private delegate void ShowButtonAction();
    private delegate void HideButtonAction();

    public static event PauseClickAction OnPauseClick;
    private static event ShowButtonAction OnShowButton;
    private static event HideButtonAction OnHideButton;

    private void OnEnable()
    {
        GameOverParent.OnGameOverUiWillShow += HideButton;
        ResumeButton.OnResumeClick += OnResumeHandler;
        OnShowButton += ShowButton;
        OnHideButton += HideButton;
    }

    private void OnDisable()
    {
        GameOverParent.OnGameOverUiWillShow -= HideButton;
        ResumeButton.OnResumeClick -= OnResumeHandler;
        OnShowButton -= ShowButton;
        OnHideButton -= HideButton;
    }

    public static void ShowPauseButton()
    {
        // Reaches only the instances that are currently enabled and subscribed.
        OnShowButton();
    }

    public static void HidePauseButton()
    {
        OnHideButton();
    }

    public void Click()
    {
        // With no pause listener the click does nothing and the button stays visible.
        if (OnPauseClick == null) return;
        OnPauseClick();
        HideButton();
    }

    private void ShowButton()
    {
        GetComponent<Button>().enabled = true;
        GetComponent<Image>().enabled = true;
    }

    private void HideButton()
    {
        GetComponent<Image>().enabled = false;
        GetComponent<Button>().enabled = false;
    }

    private void OnResumeHandler()
    {
        ShowButton();
    }
}
