/*
 * Each instance shows its button parent for one notification state: an enable button (IsEnableBtn
 * true) appears after cancellation, a disable button after scheduling. E.g. with IsEnableBtn true,
 * scheduling hides it and cancelling shows it.
 */
using UnityEngine;

public class NotificationBtnToggler : MonoBehaviour {

    public bool IsEnableBtn;
    public GameObject NotificationBtnParent;

    void OnEnable()
    {
        NotificationToggler.OnNotificationScheduled += ShowDisableBtn;
        NotificationToggler.OnNotificationCancelled += ShowEnableBtn;
    }

    void OnDisable()
    {
        NotificationToggler.OnNotificationScheduled -= ShowDisableBtn;
        NotificationToggler.OnNotificationCancelled -= ShowEnableBtn;
    }

    private void ShowEnableBtn()
    {
        ShowBtn(IsEnableBtn);
    }

    private void ShowDisableBtn()
    {
        ShowBtn(!IsEnableBtn);
    }

    private void ShowBtn(bool isVisible)
    {
        NotificationBtnParent.SetActive(isVisible);
    }
}
