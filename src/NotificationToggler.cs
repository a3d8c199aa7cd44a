/*
 * Keeps one pending local notification in step with the player's opt-in choice, the boss screen
 * state and the start time of the last active power-up. Power-up and state-change events store
 * their value and then re-evaluate. The enable and disable buttons save the choice to PlayerPrefs,
 * raise OnNotificationAllowedChange, then schedule or cancel. Nothing is scheduled until both a
 * state and a start time have arrived, and a notification is kept only while notifications are
 * allowed and the boss screen is Locked; scheduling clears every existing local notification
 * first.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NotificationToggler : MonoBehaviour
{
    public static event Action<bool> OnNotificationAllowedChange;
    public static event Action OnNotificationScheduled;
    public static event Action OnNotificationCancelled;

    /// <summary>
    /// PlayerPrefs key that holds 1 when the player opted in and 0 when they opted out.
    /// </summary>
    private const string NotificationAllowedKey = "UserWantsNotificationsKey";

    /// <summary>
    /// MinValue here and NotSet below act as "no event yet" markers; ToggleNotification does
    /// nothing until both have been replaced by real values.
    /// </summary>
    private DateTime _startTime;
    private BossScreenState.State _state;

    private static void ToggleNotificationAllowed(bool isAllowed)
    {
        PlayerPrefs.SetInt(NotificationAllowedKey, isAllowed ? 1 : 0);
        PlayerPrefs.Save();
    }

    private static bool IsNotificationAllowed()
    {
        // A missing key reads as 0, so notifications count as not allowed until the enable button
        // is pressed.
        return PlayerPrefs.GetInt(NotificationAllowedKey) == 1;
    }

    private void Awake()
    {
        _state = BossScreenState.State.NotSet;
        _startTime = DateTime.MinValue;
    }

    private void OnEnable()
    {
        PowerUps.OnPowerUpActive += ToggleNotificationOnPowerUpActive;
        BossScreenState.OnAfterStateChange += ToggleNotificationOnStateChange;
        EnableNotificationBtn.OnClick += EnableNotification;
        DisableNotificationBtn.OnClick += DisableNotification;
    }

    private void OnDisable()
    {
        PowerUps.OnPowerUpActive -= ToggleNotificationOnPowerUpActive;
        BossScreenState.OnAfterStateChange -= ToggleNotificationOnStateChange;
        EnableNotificationBtn.OnClick -= EnableNotification;
        DisableNotificationBtn.OnClick -= DisableNotification;
    }

    private void EnableNotification()
    {
        ToggleNotificationAllowed(true);
        if (OnNotificationAllowedChange != null) OnNotificationAllowedChange.Invoke(true);
        ToggleNotification();
    }

    /// <summary>
    /// Static because it uses no instance state, so it cancels even before any state or start time
    /// has been received.
    /// </summary>
    private static void DisableNotification()
    {
        ToggleNotificationAllowed(false);
        if (OnNotificationAllowedChange != null) OnNotificationAllowedChange.Invoke(false);
        CancelNotification();
    }

    private void ToggleNotificationOnPowerUpActive(PowerUps.Type powerup, DateTime starttime)
    {
        _startTime = starttime;
        ToggleNotification();
    }

    private void ToggleNotificationOnStateChange(BossScreenState.State state, Boss boss, bool isImpossibleMode)
    {
        _state = state;
        ToggleNotification();
    }

    private void ToggleNotification()
    {
        if (_state == BossScreenState.State.NotSet || _startTime == DateTime.MinValue) return;

        if (IsNotificationAllowed() && _state == BossScreenState.State.Locked)
        {
            ScheduleNotification();
        }
        else
        {
            CancelNotification();
        }
    }

    private void ScheduleNotification()
    {
        // Seconds until 24 hours after the power-up start; for example, a start at 10:00 and a
        // current time of 16:00 give 18 hours, which is 64800 seconds.
        var diff = _startTime.AddHours(24).Subtract(DateTime.Now).TotalSeconds;
        // Clearing first stops repeated scheduling from stacking duplicate notifications.
        NPBinding.NotificationService.CancelAllLocalNotification();
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
        // Schedule local notification
        var localNotification = CreateNotification((long)diff, eNotificationRepeatInterval.NONE);
        NPBinding.NotificationService.ScheduleLocalNotification(localNotification);
        if (OnNotificationScheduled != null) OnNotificationScheduled.Invoke();
    }

    private static CrossPlatformNotification CreateNotification(long fireAfterSec, eNotificationRepeatInterval repeatInterval)
    {
        var userInfo = new System.Collections.Generic.Dictionary<string, string> { { "data", "add what is required" } };

        var iosSpecificProperty = new CrossPlatformNotification.iOSSpecificProperties
            {
                HasAction = true,
                AlertAction = "Play Now!"
            };
        var androidSpecificPropertie = new CrossPlatformNotification.AndroidSpecificProperties
            {
                ContentTitle = "Play Now!",
                TickerText = "Jump, Smash!",
                LargeIcon = "NativePlugins.png"
            };

        return new CrossPlatformNotification
        {
            AlertBody = "New Boss Battle Unlocked In Jump, Smash!",
            FireDate = DateTime.Now.AddSeconds(fireAfterSec),
            RepeatInterval = repeatInterval ,
            UserInfo = userInfo ,
            SoundName = "Notification.mp3",
            iOSProperties = iosSpecificProperty,
            AndroidProperties = androidSpecificPropertie
        };
    }

    private static void CancelNotification()
    {
        NPBinding.NotificationService.CancelAllLocalNotification();
        if (OnNotificationCancelled != null) OnNotificationCancelled.Invoke();
    }
}
