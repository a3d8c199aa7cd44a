/*
 * Checks how the boss screen schedules the local reminder for the ScoreX2 power-up and how the
 * enable and disable buttons save the player's choice and swap. OpenBossScreen saves the power-up
 * with a chosen start time and then activates a screen carrying the power-up, boss and
 * notification scripts. Scheduled reads the platform service's list, so each assertion sees what
 * is scheduled at that moment.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class NotificationTests
{
    private const string AllowedKey = "UserWantsNotificationsKey";
    private GameObject _enable, _disable;

    public NotificationTests()
    {
        EngineLoop.Reset();
    }

    private static System.Collections.Generic.IList<CrossPlatformNotification> Scheduled
    {
        get { return NPBinding.NotificationService.ScheduledNotifications; }
    }

    /// <summary>The boss screen opening while the ScoreX2 power-up, started at the given time, is saved.</summary>
    private void OpenBossScreen(DateTime powerUpStart)
    {
        PlayerPrefs.SetInt("ScoreX2PowerUpKey", 1);
        // The start time is stored as the string form of DateTime.ToBinary.
        PlayerPrefs.SetString("ScoreX2PowerUpDateKey", powerUpStart.ToBinary().ToString());
        var screen = Host.New("BossScreen");
        screen.With<PowerUps>();
        screen.With<CompletedBossState>();
        screen.With<BossOrder>(o => o.Bosses = (Boss[]) Enum.GetValues(typeof(Boss)));
        screen.With<NextBossSelector>();
        screen.With<BossScreenState>();
        screen.With<NotificationToggler>();
        _enable = Button<EnableNotificationBtn>(screen, true);
        _disable = Button<DisableNotificationBtn>(screen, false);
        screen.SetActive(true);
        Host.Frames(1);
    }

    private static GameObject Button<T>(GameObject screen, bool isEnable) where T : Component, new()
    {
        var toggler = Host.New("Toggler", screen);
        var button = Host.New("Button", toggler);
        button.With<T>();
        // The real button starts inactive under its toggler, which decides on activation whether
        // to show it.
        button.SetActive(false);
        toggler.With<NotificationBtnToggler>(t =>
        {
            t.IsEnableBtn = isEnable;
            t.NotificationBtnParent = button;
        });
        return button;
    }

    [Fact]
    public void ButtonsSaveTheChoiceAndSwapWhileALockedBossGetsItsReminder()
    {
        var start = DateTime.Now.AddHours(-3);
        OpenBossScreen(start);
        Assert.True(_enable.activeSelf);
        Assert.False(_disable.activeSelf);
        // Before the player allows notifications, nothing is scheduled and only the enable button
        // is visible.
        Assert.Empty(Scheduled);

        _enable.GetComponent<EnableNotificationBtn>().Click();
        Assert.Equal(1, PlayerPrefs.GetInt(AllowedKey));
        var reminder = Assert.Single(Scheduled);
        // The single reminder falls 24 hours after the power-up's start, give or take one second.
        Assert.InRange(reminder.FireDate, start.AddHours(24).AddSeconds(-1), start.AddHours(24).AddSeconds(1));
        Assert.False(_enable.activeSelf);
        Assert.True(_disable.activeSelf);

        _disable.GetComponent<DisableNotificationBtn>().Click();
        Assert.Equal(0, PlayerPrefs.GetInt(AllowedKey));
        Assert.Empty(Scheduled);
        Assert.True(_enable.activeSelf);
        Assert.False(_disable.activeSelf);
    }

    /// <summary>
    /// Reminders allowed earlier or by a tap on the open boss screen: while the power-up runs (the
    /// boss is locked) the one reminder falls 24 hours after its start; once it has run out there is
    /// none.
    /// </summary>
    [Theory]
    [InlineData(0.5, false, true)]
    [InlineData(23.5, true, true)]
    [InlineData(24.5, false, false)]
    [InlineData(24.5, true, false)]
    public void Reminder_FallsADayAfterThePowerUpStartOnlyWhileTheBossIsLocked(double hoursAgo, bool tap, bool locked)
    {
        if (!tap) PlayerPrefs.SetInt(AllowedKey, 1);
        // A leftover notification is scheduled first, so the counts below also show that opening
        // the screen clears old entries.
        NPBinding.NotificationService.ScheduleLocalNotification(new CrossPlatformNotification());
        var start = DateTime.Now.AddHours(-hoursAgo);
        OpenBossScreen(start);
        if (tap) _enable.GetComponent<EnableNotificationBtn>().Click();
        Assert.Equal(locked ? 1 : 0, Scheduled.Count);
        // When the power-up has run out, the enable button shows even though notifications were
        // allowed.
        Assert.Equal(!locked, _enable.activeSelf);
        if (locked)
            Assert.InRange(Scheduled[0].FireDate, start.AddHours(24).AddSeconds(-1), start.AddHours(24).AddSeconds(1));
    }
}
