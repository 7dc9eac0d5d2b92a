using System;

/// <summary>
/// A reminder sent the given number of hours after the game goes to the background.
/// </summary>
[Serializable]
public class HoursNotification
{
	public string notificationName;
	public string notificationTitle;
	public string notificationMessage;
	public int hours;
}
