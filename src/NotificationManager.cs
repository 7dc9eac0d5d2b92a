/*
 * Schedules local Android notifications through AndroidNative and logs which reminder brought the
 * player back. Notifications come from three inspector arrays, days, hours and minutes, and share
 * one running id counter in that order, so an entry's id is its position across the arrays.
 * Pausing or quitting schedules them, while resuming and Start cancel them. GetNotificationMessage
 * turns the id the app was opened from into a nudge name for analytics. The launch date is kept in
 * PlayerPrefs as an invariant-culture string so days since the last launch can be counted.
 */
using UnityEngine;
using System;
using System.Globalization;

public class NotificationManager : MonoBehaviour 
{
	private string activity = "com.unity3d.player.UnityPlayerNativeActivity";
	private string data = "Nothing";
	private AndroidJavaObject nativeObj;
	public DaysNotification[] daysNotification;
	public HoursNotification[] hoursNotification;
	public MinutesNotification[] minutesNotification;
	public string notificationSound;
	private int maxNotificationID = 0;
	private int notificationID = 0;
	private bool isGameFirstLaunch = false;
	private int regularPlayerTime = 15; //minutes	

	private int randomTextIndex = 0;
	private string[] giftText = { "Your free gift is ready!\nCome and claim it!", "Here's your free gift!", "Come and get your free gift right now!", "Your free chips are ready to claim!", "Hey! Your free chips are ready to claim :)" };

	static string notificationStartDate
	{
		get{ return PlayerPrefs.GetString("notificationStartDate"); }
		set{ PlayerPrefs.SetString("notificationStartDate", value); }
	}

	void Start()
	{
		if(isGameFirstLaunch == false)
		{
			isGameFirstLaunch = true;
		}
		// GetString returns an empty string for a missing key, so only the first run stores the
		// current time here, and the following day count is then 0.
		if(notificationStartDate == string.Empty)
			notificationStartDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);

		CalculateDifferenceInLaunchDate();

		maxNotificationID = daysNotification.Length + hoursNotification.Length + minutesNotification.Length;
		CancelAllNotification();
		randomTextIndex = UnityEngine.Random.Range(0, giftText.Length);
	}

	void CalculateDifferenceInLaunchDate()
	{
		DateTime launchDate 	= Convert.ToDateTime(notificationStartDate, CultureInfo.InvariantCulture);
		DateTime currentDate 	= DateTime.Now;
		// Counts calendar days, not 24-hour spans: launched at 23:50 and reopened at 00:10 the
		// next day gives 1, which maps to day1_nudge.
		int diffDay 			= (currentDate.Date - launchDate.Date).Days;
        if(diffDay > 0)
        {
        	string notificationType = string.Empty;
        	// Gaps other than 1, 3, 7, 15 or 30 days leave the type empty, yet the event below is
        	// still sent.
        	switch (diffDay)
        	{
        		case 1:
        			notificationType = "day1_nudge";
        			break;
    			case 3:
        			notificationType = "day3_nudge";
        			break;
    			case 7:
        			notificationType = "day7_nudge";
        			break;
    			case 15:
        			notificationType = "day15_nudge";
        			break;
    			case 30:
        			notificationType = "day30_nudge";
        			break;
    		}
			Param9.parameterPassed = "notif_content"; FlurryClass.SendGenericEvent(EventName.Notif_Gamelaunch, Param1.UDID, Param2.SessionCount+"", Param3.LifeTimeSessionTime+"", Param4.CurrentSessionTime+"", Param5.TopScore+"", Param6.UnlockedTill+"", Param7.LocationNumber+"", Param8.NotificationType, notificationType, Param10.EMPTY);
        	// The stored date moves to now on any later day, so the next gap is counted from this
        	// launch rather than from the first one.
        	notificationStartDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);
        }
	}

	public void CancelAllNotification()
	{
		int timeEmpty = 24 * 60 * 60 * 1000; // 24 hours in milliseconds
		
		// Every configured entry is first sent with a one-day delay under ids from 0 upward, then
		// the native cancel-all call follows and the counter goes back to 0.
		for(int i = 0; i < daysNotification.Length; i++)
		{
			AndroidNative.instance.SendNotification(daysNotification[i].notificationName, daysNotification[i].notificationTitle, daysNotification[i].notificationMessage, timeEmpty, notificationID, activity, string.Empty, "notify_icon_small", notificationSound, string.Empty, true);
			notificationID++;
		}
		for(int i = 0; i < hoursNotification.Length; i++)
		{
			AndroidNative.instance.SendNotification(hoursNotification[i].notificationName, hoursNotification[i].notificationTitle, hoursNotification[i].notificationMessage, timeEmpty, notificationID, activity, string.Empty, "notify_icon_small", notificationSound, string.Empty, true);
			notificationID++;
		}
		for(int i = 0; i < minutesNotification.Length; i++)
		{
			AndroidNative.instance.SendNotification(minutesNotification[i].notificationName, minutesNotification[i].notificationTitle, minutesNotification[i].notificationMessage, timeEmpty, notificationID, activity, string.Empty, "notify_icon_small", notificationSound, string.Empty, true);
			notificationID++;
		}

		notificationID = 0;
		AndroidNative.instance.CancelAllNotification();
	}

	public void SetNotifications()
	{
		// Numbered from 0 each time, so a quit after a pause sends the same ids again and the ids
		// keep their nudge names.
		notificationID = 0;
		for(int i = 0; i < daysNotification.Length; i++)
		{
			int time = ConvertTimeToSeconds(daysNotification[i].day, "Days");
			AndroidNative.instance.SendNotification(daysNotification[i].notificationName, daysNotification[i].notificationTitle, daysNotification[i].notificationMessage, time, notificationID, activity, string.Empty, "notify_icon_small", notificationSound, string.Empty, true);
			notificationID++;
		}
		for(int i = 0; i < hoursNotification.Length; i++)
		{
			int time = ConvertTimeToSeconds(hoursNotification[i].hours, "Hours");
			AndroidNative.instance.SendNotification(hoursNotification[i].notificationName, hoursNotification[i].notificationTitle, hoursNotification[i].notificationMessage, time, notificationID, activity, string.Empty, "notify_icon_small", notificationSound, string.Empty, true);
			notificationID++;
		}
		if(Global.isEnergyEnabled)
		{
			// Threshold as a percentage of max energy: max 10 at 30 percent gives 3, so reminders
			// go out only below 3 points; a result of 0 is raised to 1 so empty energy still
			// triggers.
			int notificatioCondition = EnergySystem.maxRegeneratingEnergyPoints * EnergySystem.notificationCondition / 100;
			notificatioCondition = notificatioCondition < 1 ? 1 : notificatioCondition;
			if( EnergySystem.instance.EnergyPoints < notificatioCondition)
			{
				for(int i = 0; i < minutesNotification.Length; i++)
				{
					// All minutes entries get the same delay, the minutes until energy refills
					// from SetEnergyFullNotificationTime, converted to seconds.
					int time = ConvertTimeToSeconds(EnergySystem.instance.SetEnergyFullNotificationTime(), "Minutes");
					AndroidNative.instance.SendNotification(minutesNotification[i].notificationName, minutesNotification[i].notificationTitle, minutesNotification[i].notificationMessage, time, notificationID, activity, string.Empty, "notify_icon_small", notificationSound, string.Empty, true);
					notificationID++;
				}
			}
		}
	}
	
	public string GetNotificationMessage()
	{
		// A result of -1 returns at once without logging; ids 0 to 5 become nudge names, and any
		// other id is logged and returned as its digits.
		string notificationMessage = AndroidNative.instance.GetNotificationID().ToString();
		switch(notificationMessage)
		{
			case "-1":
				return notificationMessage;
			case "0":
				notificationMessage = "day1_nudge";
				break;
			case "1":
				notificationMessage = "day3_nudge";
				break;
			case "2":
				notificationMessage = "day7_nudge";
				break;
			case "3":
				notificationMessage = "day15_nudge";
				break;
			case "4":
				notificationMessage = "day30_nudge";
				break;
			case "5":
				notificationMessage = "day50_nudge";
				break;
		}
		Param9.parameterPassed = "notif_content"; FlurryClass.SendGenericEvent(EventName.Notif_Gamelaunch, Param1.UDID, Param2.SessionCount+"", Param3.LifeTimeSessionTime+"", Param4.CurrentSessionTime+"", Param5.TopScore+"", Param6.UnlockedTill+"", Param7.LocationNumber+"", Param8.NotificationType, notificationMessage, Param10.EMPTY);
		return notificationMessage;
	}

	public void CallNotification()
	{
	}
	
	private void CancelNotification()
	{
		if(nativeObj != null)
		{
			nativeObj.CallStatic("cancelNotification");
		}
	}

	private int ConvertTimeToSeconds(int time, string timeFormat)
	{
		int convertedTimeInSeconds = 0;
		switch (timeFormat)
		{
			case "Days":
				// Example: 2 days gives 2 * 86400 = 172800 seconds; an unknown format passes the
				// value through unchanged.
				convertedTimeInSeconds = time * 24 * 60 * 60;
				break;
			case "Hours":
				convertedTimeInSeconds  = time * 60 * 60;
				break;
			case "Minutes":
				convertedTimeInSeconds = time * 60;
				break;
			default:
				convertedTimeInSeconds = time;
				break;
		}
		return convertedTimeInSeconds;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Going to the background schedules reminders; coming back cancels them so none fire while
		// the game is open.
		if(pauseStatus)
		{
			SetNotifications();
		}
		else
		{
			CancelAllNotification();
		}
	}

	void OnApplicationQuit()
	{
		// Quitting schedules them too, with no cancel afterwards.
		SetNotifications();
	}
}
