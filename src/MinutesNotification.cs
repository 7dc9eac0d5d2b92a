using System;

/// <summary>
/// A reminder sent when energy is full again; its delay comes from EnergySystem.
/// </summary>
[Serializable]
public class MinutesNotification
{
	public string notificationName;
	public string notificationTitle;
	public string notificationMessage;
}
