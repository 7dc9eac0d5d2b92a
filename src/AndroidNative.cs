using UnityEngine;

/// <summary>
/// The C# side of the Java class com.solvalor.android.AndroidNative: toasts and local
/// notifications. Every call goes to a static method of that class, so off Android nothing
/// happens and GetNotificationID answers -1.
/// </summary>
public class AndroidNative : MonoBehaviour {

	public static AndroidNative instance;

	// Install attribution sent with analytics events; empty until it is known.
	public string acquisitionSource = string.Empty;
	public string medium = string.Empty;

	const string javaClassName = "com.solvalor.android.AndroidNative";

	void Awake ()
	{
		// The first instance is kept across scene loads, so every scene reaches the same one.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
	}

	public void ShowToast (string msg, bool isLong)
	{
		#if UNITY_ANDROID
		AndroidJavaClass javaClass = new AndroidJavaClass (javaClassName);
		javaClass.CallStatic ("showToast", msg, isLong);
		#endif
	}

	public void CancelToast ()
	{
		#if UNITY_ANDROID
		AndroidJavaClass javaClass = new AndroidJavaClass (javaClassName);
		javaClass.CallStatic ("cancelToast");
		#endif
	}

	/// <summary>
	/// The delay is passed on as the caller gives it; the Java side schedules the notification
	/// with that id and opens the given activity when it is tapped.
	/// </summary>
	public void SendNotification (string notificationName, string title, string message, int delay, int id, string activity, string data, string smallIcon, string sound, string largeIcon, bool autoCancel)
	{
		#if UNITY_ANDROID
		AndroidJavaClass javaClass = new AndroidJavaClass (javaClassName);
		javaClass.CallStatic ("sendNotification", notificationName, title, message, delay, id, activity, data, smallIcon, sound, largeIcon, autoCancel);
		#endif
	}

	public void CancelAllNotification ()
	{
		#if UNITY_ANDROID
		AndroidJavaClass javaClass = new AndroidJavaClass (javaClassName);
		javaClass.CallStatic ("cancelAllNotification");
		#endif
	}

	/// <summary>
	/// The id of the notification that opened the game, or -1 when it was not opened from one.
	/// </summary>
	public int GetNotificationID ()
	{
		#if UNITY_ANDROID
		AndroidJavaClass javaClass = new AndroidJavaClass (javaClassName);
		return javaClass.CallStatic<int> ("getNotificationID");
		#else
		return -1;
		#endif
	}
}
