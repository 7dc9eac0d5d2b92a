using UnityEngine;

/// <summary>
/// Shares Global.ShareText through the phone's own share sheet: the native bridge on iOS, a send
/// intent on Android. Sits on the same object as MainMenuState, which sets the text first.
/// </summary>
public class GeneralSharing : MonoBehaviour {

	public void OniOSMediaSharingClick ()
	{
		#if UNITY_IOS
		IOSBridge.IntentShareMedia (Global.ShareText);
		#elif UNITY_ANDROID
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), Global.ShareText);
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Share via");
		currentActivity.Call ("startActivity", chooser);
		#endif
		FlurryClass.SendGenericEvent (EventName.Viral_Intent_Share, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);
	}
}
