using System;

/// <summary>
/// A reminder sent the given number of days after the game goes to the background.
/// </summary>
[Serializable]
public class DaysNotification
{
	public string notificationName;
	public string notificationTitle;
	public string notificationMessage;
	public int day;
}
