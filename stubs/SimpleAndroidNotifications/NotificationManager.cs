// Stands in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): logs what it would schedule and keeps the pending list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Event }

    public static class NotificationManager
    {
        static readonly List<(int Id, TimeSpan Delay, string Title, string Message)> s_scheduled = new List<(int, TimeSpan, string, string)>();

        /// <summary>Notifications pending now; a new one with an existing id replaces it.</summary>
        public static IReadOnlyList<(int Id, TimeSpan Delay, string Title, string Message)> Scheduled => s_scheduled;

        public static int SendWithAppIcon(int id, TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            s_scheduled.RemoveAll(n => n.Id == id);
            s_scheduled.Add((id, delay, title, message));
            Debug.Log($"Notification scheduled in {delay}: {title} - {message}");
            return id;
        }

        public static void CancelAll()
        {
            s_scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
