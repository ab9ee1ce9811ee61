/*
 * Android implementation of GameNotification that schedules local notifications through
 * SimpleAndroidNotifications and cancels them all at once.
 */
using System;
using Assets.SimpleAndroidNotifications;  // Necessary inlcude
using UnityEngine;


public class GameAndroidNotification : GameNotification
{
    // Constructor method
    public GameAndroidNotification() { }
    
    // Setting notification
    public override void setNotification(int id, int remainTime, string message)
    {
		CDebug.logFormat("setNotification id {0}, delay {1}, message {2}", id, remainTime, message);

        // remainTime is a delay in seconds, so 86400 fires one day later; the title is empty and
        // the color white.
        NotificationManager.SendWithAppIcon(id, TimeSpan.FromSeconds(remainTime), "", message, new Color(1, 1, 1), NotificationIcon.Event);
    }

    public override void cancelNotifications()
    {
        NotificationManager.CancelAll();
    }
}
