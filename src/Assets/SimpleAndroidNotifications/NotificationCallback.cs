/*
 * Holds an integer Id and a string Data for a notification callback.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationCallback
    {
        public int Id;
        public string Data;
    }
}
