using System.Runtime.InteropServices;
using UnityEngine;

public class IOSBridge{

	#if UNITY_IOS

	[DllImport("__Internal")]
	public static extern void _AddNotificationCenter(string dateOfNotify,string textToNotify);
	[DllImport("__Internal")]
	public static extern void _AppRaterLaunch();
	[DllImport("__Internal")]
	public static extern void _IntentShareMedia(string path,string message);
	[DllImport("__Internal")]
	public static extern void _IntentShareText(string message);
	
	#endif

	public static void AddNotification(string dateOfNotify,string textToNotify){

Debug.Log(dateOfNotify + " : " + textToNotify);

		#if UNITY_IOS
		_AddNotificationCenter(dateOfNotify,textToNotify);

		#endif
	}

	public static void Appraterlaunch(){
		#if (UNITY_IOS)
		_AppRaterLaunch();
		#endif	
	}
	public static void IntentShareMedia(string path,string message){
		#if (UNITY_IOS)
		_IntentShareMedia(path,message);
		#endif	
	}
	public static void IntentShareMedia(string message){
		#if (UNITY_IOS)
		_IntentShareText(message);
		#endif	
	}
}
