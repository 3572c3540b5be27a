/*
 * Schedules local notifications: both public entry points branch on Application.platform to the
 * iOS or Android sender, and any other platform sends nothing.
 */
using UnityEngine;
using System;

public class PushNotificationUtil : MonoBehaviour 
{
	/// <summary>
	/// Id used by the three-argument SendNotification, so every call through it shares one id.
	/// </summary>
	static int DEFAULT_NOTIFICATION_ID = 1;

	public static void SendNotificationImmediate(string text, bool clearOld, int notificationId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Immediate still means five seconds from now.
			SendNotificationIOS(text, System.DateTime.Now.AddSeconds(5), clearOld, notificationId);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			SendNotificationAndroid(text, System.DateTime.Now.AddSeconds(5), notificationId);
		}
	}

	public static void SendNotification(string text, DateTime fireDate, bool clearOld)
	{
		SendNotification(text, fireDate, clearOld, DEFAULT_NOTIFICATION_ID);
	}

	public static void SendNotification(string text, DateTime fireDate, bool clearOld, int notificationId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SendNotificationIOS(text, fireDate, clearOld, notificationId);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			SendNotificationAndroid(text, fireDate, notificationId);
		}
	}

	private static void SendNotificationIOS(string text, DateTime fireDate, bool clearOld, int notificationId)
	{
	}

	/// <summary>
	/// Fetches the current Unity activity and a Java plugin class, then passes the activity, text,
	/// delay in milliseconds and id to the plugin's static sendNotification.
	/// </summary>
	private static void SendNotificationAndroid(string text, DateTime fireDate, int notificationId)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass cls = new AndroidJavaClass("com.cydevik.unity.plugins.notification.NotificationUtil");

		// The delay is the fire time minus now in milliseconds, so a fireDate 30 seconds ahead
		// gives 30000; a past date gives a negative value, which is passed on as is.
		long timeMillis = (fireDate.Ticks / TimeSpan.TicksPerMillisecond) - (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);

		cls.CallStatic("sendNotification", jo, text, timeMillis, notificationId);
	}
}
