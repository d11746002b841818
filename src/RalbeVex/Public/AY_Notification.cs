/*
 * Schedules local notifications through a Java class on the device. Every added notification is
 * kept in a static dictionary by id, so all of them can be sent again or cancelled when the enable
 * flag changes. Init loads that flag from AY_Data, using AY_BaseGameApp's setting as the default,
 * and registers a pause handler on the activity. SendNotification turns a day offset plus an hour
 * and minute into a delay in seconds. The Internal methods create the Java class on first need and
 * pass the delay in milliseconds. In the Windows or macOS editor that class is never created, so
 * the calls only log.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalbeVex.Private;

namespace RalbeVex.Public
{
    public class AY_Notification
    {       
        /// <summary>
        /// Copy of one notification's arguments, replayed by SetEnable. Null texts become empty
        /// strings, notificationSource is kept as given, and the id is the dictionary key rather
        /// than a field.
        /// </summary>
        private class AY_NotificationData {
            public AY_NotificationData(string mAndroidTitle, string mAndroidMessage, string mAndroidTicker, string mIosMessage, int mId, int mAfterDays, int mHour, int mMinute, bool mIsRepeat, string mNotificationSource)
            {
                this.androidTitle = (mAndroidTitle == null) ? string.Empty : mAndroidTitle;
                this.androidMessage = (mAndroidMessage == null) ? string.Empty : mAndroidMessage;
                this.androidTicker = (mAndroidTicker == null) ? string.Empty : mAndroidTicker;
                this.iosMessage = (mIosMessage == null) ? string.Empty : mIosMessage;
                this.afterDays = mAfterDays;
                this.hour = mHour;
                this.minute = mMinute;
                this.isRepeat = mIsRepeat;
                this.notificationSource = mNotificationSource;
                // Creation time of this record.
                this.generateDate = DateTime.Now;
            }

            public string androidTitle { get; private set; }
            public string androidMessage { get; private set; }
            public string androidTicker { get; private set; }
            public string iosMessage { get; private set; }
            public int afterDays { get; private set; }
            public int hour { get; private set; }
            public int minute { get; private set; }
            public bool isRepeat { get; private set; }
            public string notificationSource { get; private set; }
            public DateTime generateDate { get; private set; }
        }

        private const string NOTIFICATION_SOURCE = "notification_source";

        // LocalNotification constants
        private const string KEY_NOTIFICATION_ENABLE = "notification_enable";

        /// <summary>
        /// Any value above 0 counts as enabled; it stays 1 until Init reads the stored value.
        /// </summary>
        static int notificationEnable = 1;
        /// <summary>
        /// Notifications by id; adding an existing id replaces its record.
        /// </summary>
        static Dictionary<int, AY_NotificationData> notificationDatas = new Dictionary<int, AY_NotificationData>();

        /// <summary>
        /// Java class behind scheduling and cancelling; the reference is created on first need and
        /// then reused.
        /// </summary>
        static string unityNotificationClassName = "com.unity.notification.UnityNotification";
        static AndroidJavaClass unityNotificationClass = null;
        private static Action<bool> clearSourceOnPause;

        public static void Init()
        {
            // A stored value wins; AY_BaseGameApp's setting is used only when nothing is stored
            // yet.
            notificationEnable = AY_Data.GetInt(AY_Data.STR_SYS, KEY_NOTIFICATION_ENABLE, AY_BaseGameApp.GetNotificationEnabled() ? 1 : 0);
			// When the app pauses (isPause true), calls the activity's static
			// ClearNotificationSource.
			Action<bool> clearSourceOnPause = (bool isPause)=>{
				if (isPause) {
					AY_Android.GetCurrentActivity().CallStatic ("ClearNotificationSource");
				}
			};
			AY_Helper.AddOnSystem (clearSourceOnPause);
        }

        public static int GetEnable()
        {
            return notificationEnable;
        }

        public static void SetEnable(int isEnable)
        {
            // Saved at once. A positive value reschedules every stored notification. Otherwise
            // each one is cancelled but kept in the dictionary, so turning the flag back on
            // restores them all.
            notificationEnable = isEnable;
            AY_Data.SetInt(AY_Data.STR_SYS, KEY_NOTIFICATION_ENABLE, notificationEnable,true);
            if (notificationEnable > 0)
            {
                foreach (int id in notificationDatas.Keys)
                {
                    AY_NotificationData notificationData = notificationDatas[id];
                    SendNotification(notificationData.androidTitle
                            , notificationData.androidMessage
                            , notificationData.androidTicker
                            , id
                            , notificationData.afterDays
                            , notificationData.hour
                            , notificationData.minute
                            , notificationData.isRepeat
                            , notificationData.notificationSource
                    );
                }
            }
            else
            {
                foreach (int id in notificationDatas.Keys)
                {
                    CancelNotification(id);
                }
            }
        }

        public static void AddNotification(string androidTitle, string androidMessage, string androidTicker, string iosMessage, int id, int afterDays, int hour, int minute, bool isRepeat, string notificationSource = "")
        {
            // The record is stored even while disabled, so a later SetEnable with a positive value
            // schedules it.
            AY_NotificationData notificationData = new AY_NotificationData(androidTitle, androidMessage, androidTicker, iosMessage, id, afterDays, hour, minute, isRepeat, notificationSource);
            notificationDatas[id] = notificationData;
            if (notificationEnable > 0)
            {
                SendNotification(androidTitle, androidMessage, androidTicker, id, afterDays, hour, minute, isRepeat, notificationSource);
            }
            
        }

        public static void RemoveNotification(int id)
        {
            // Unknown ids are ignored and no cancel is sent.
            if (notificationDatas.ContainsKey(id))
            {
                notificationDatas.Remove(id);
                CancelNotification(id);
            }
        }

        public static void MarkRegisterLocalRequstShown()
        {
        }

        public static int IsRegisterLocalRequestShown()
        {
            return 1;
        }

        public static int IsLocalRegistered()
        {
            return 1;
        }

        public static void RegisterLocal()
        {
        }

        public static string GetOpenSource()
        {
            // Returns whatever string the activity's static GetNotificationSource gives.
            return AY_Android.GetCurrentActivity().CallStatic<string>("GetNotificationSource");
        }

        
        /// <summary>
        /// Example: at 10:30 with afterDays 0, hour 9 and minute 0, today's 09:00 has passed, so
        /// the target is tomorrow at 09:00, 81000 seconds away. With afterDays 2 and hour 20, the
        /// target is 20:00 two days later. An hour or minute out of range makes the DateTime
        /// constructor throw.
        /// </summary>
        private static void SendNotification(string title, string message, string ticker, int id, int afterDays, int hour, int minute, bool isRepeat, string notificationSource = "", bool sound = true, bool vibrate = false, bool lights = true)
        {
            // A negative day offset is treated as today.
            if (afterDays < 0)
            {
                afterDays = 0;
            }
            int year =DateTime.Now.Year;
            int month =DateTime.Now.Month;
            int day =DateTime.Now.Day;
            // Starts from today at the given hour and minute, with seconds set to 0.
            DateTime dt = new DateTime(year,month,day, hour, minute, 0);
            dt = dt.AddDays(afterDays);
            // Only an offset of 0 can land in the past, since the base is today, so one added day
            // is enough.
            if(dt <= DateTime.Now)
            {
                dt = dt.AddDays(1);
            }
            // Whole seconds to the target; Convert.ToInt32 rounds the fractional part.
            int delay =System.Convert.ToInt32((dt - DateTime.Now).TotalSeconds);
            
            if (isRepeat)
            {
                // A repeat interval of 0 is passed for repeating notifications.
                SendRepeatingNotificationInternal(id, delay, 0, title, message, ticker, notificationSource, sound, vibrate, lights);
            }
            else
            {
                SendNotificationInternal(id, delay, title, message, ticker, notificationSource, sound, vibrate, lights);
            }
        }

        private static void SendNotificationInternal(int id, int delay, string title, string message, string ticker, string notificationSource, bool sound, bool vibrate, bool lights)
        {
            if (unityNotificationClass == null)
            {
                // Only the Windows and macOS editors skip creating the Java class; on every other
                // platform it is created here.
                if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
                {
                    unityNotificationClass = new AndroidJavaClass(unityNotificationClassName);
                }
                else
                {
                    Debug.Log("SendNotificationInternal would not show a notification in editor");
                }
            }
            // Converted to milliseconds as a long, so delays beyond about 24 days do not overflow
            // int.
            if (unityNotificationClass != null)
                unityNotificationClass.CallStatic("SetNotification", id, delay * 1000L, title, message, ticker, notificationSource, sound, vibrate, lights);
        }

        private static void SendRepeatingNotificationInternal(int id, int delay, int repeatTime, string title, string message, string ticker, string notificationSource, bool sound, bool vibrate, bool lights)
        {
            if (unityNotificationClass == null)
            {
                if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
                {
                    unityNotificationClass = new AndroidJavaClass(unityNotificationClassName);
                }
                else
                {
                    Debug.Log("SendNotificationInternal would not show a notification in editor");
                }
            }
            if (unityNotificationClass != null)
                unityNotificationClass.CallStatic("SetRepeatingNotification", id, delay * 1000L, repeatTime * 1000L, title, message, ticker, notificationSource, sound, vibrate, lights);
        }

        private static void CancelNotification(int id)
        {
            // Same on-demand creation as for sending, so a cancel may be the first call that
            // creates the Java class.
            if (unityNotificationClass == null)
            {
                if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
                {
                    unityNotificationClass = new AndroidJavaClass(unityNotificationClassName);
                }
                else
                {
                    Debug.Log("CancelNotification would not do in editor");
                }
            }                
            if (unityNotificationClass != null)
                unityNotificationClass.CallStatic("CancelNotification", id);
        }           
    }
}
