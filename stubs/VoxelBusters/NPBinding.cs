// Stand-in for VoxelBusters NativePlugins' local notifications, holding only what the game's code
// calls. The notification service keeps the scheduled notifications in a list and the registered
// types; cancelling empties the list. Nothing is delivered.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        private static NotificationService _notificationService = new NotificationService();

        public static NotificationService NotificationService
        {
            get { return _notificationService; }
        }

        // host side
        public static void ResetForHost()
        {
            _notificationService = new NotificationService();
        }
    }

    public class NotificationService
    {
        private readonly List<CrossPlatformNotification> _scheduled = new List<CrossPlatformNotification>();

        public void RegisterNotificationTypes(NotificationType notificationTypes)
        {
            RegisteredTypes = notificationTypes;
        }

        public void ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            _scheduled.Add(notification);
        }

        public void CancelAllLocalNotification()
        {
            _scheduled.Clear();
        }

        // host side: the notifications scheduled and not cancelled
        public IList<CrossPlatformNotification> ScheduledNotifications
        {
            get { return _scheduled.AsReadOnly(); }
        }

        // host side: the types last registered
        public NotificationType RegisteredTypes { get; private set; }
    }

    [Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE
    }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary<string, string> UserInfo { get; set; }
        public string SoundName { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }
    }
}
