// Stand-in for the Android plugin (AVAndroidInterface): prints and records the local notifications, prints the consent checks; plays the device's part in push registration.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class AVAndroidInterface
{
    internal sealed record ScheduledNotification(int EpochSeconds, string Title, string Body, int Id);

    public static class Notification
    {
        internal static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static string GetNotificationString() { return ""; }
        public static void ClearNotifications() { Scheduled.Clear(); Debug.Log("Android: notifications cleared"); }
        public static void StartNotification(int epochSeconds, string title, string body, int id)
        {
            Scheduled.Add(new ScheduledNotification(epochSeconds, title, body, id));
            Debug.Log("Android: notification " + id + " at " + DateTimeOffset.FromUnixTimeSeconds(epochSeconds).ToString("yyyy-MM-dd HH:mm 'UTC'") + ": " + title + " / " + body);
        }
    }

    public static class Consent
    {
        public static void CheckConsent() { Debug.Log("Android: consent check"); }
    }

    public static class PushNotifications
    {
        static string s_DeviceToken;
        internal static string DeviceToken
        {
            get { return s_DeviceToken ?? (s_DeviceToken = "device-" + Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)))); }
        }

        // The device registers with the push service and hands the app its token, as the plugin's message to "AVPushNotificationManager" does.
        public static void Initialize()
        {
            Debug.Log("Android: push registration, token " + DeviceToken);
            DalvaTra.AVPushNotificationManager.Instance.OnPushNotificationIDRecieved(DeviceToken);
        }
    }
}
