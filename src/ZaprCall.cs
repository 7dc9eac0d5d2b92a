using UnityEngine;

public class ZaprCall : MonoBehaviour {
	public string zaprStatus;
	private string adUnitID = "YOUR_AD_UNIT_ID";

	private bool isTestMode = false;
	private bool isEnableVideoAdCloseButton = false;
	public static ZaprCall instance;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void InitZaprSDK(bool isEnabled,int loIndex)
	{
		
		#if UNITY_IOS
		
		#elif UNITY_ANDROID
		if (isEnabled)
		{
			AndroidJavaClass cls_plugin = new AndroidJavaClass ("com.solvalorads.adnetwork.ZaprAdNetwork");
			cls_plugin.CallStatic ("initZaprSDKAd", AdManager.adNetworks[loIndex].propertyIDIncentVideo, isTestMode, isEnableVideoAdCloseButton);
		}
		#endif
	}
	
	public void LoadVideo()
	{
		#if UNITY_IOS
		
		#elif UNITY_ANDROID
		AndroidJavaClass cls_plugin = new AndroidJavaClass ("com.solvalorads.adnetwork.ZaprAdNetwork");
		cls_plugin.CallStatic ("loadVideoAds");
		#endif
	}
	
	public void ShowVideo()
	{
		#if UNITY_IOS
		
		#elif UNITY_ANDROID
		AndroidJavaClass cls_plugin = new AndroidJavaClass ("com.solvalorads.adnetwork.ZaprAdNetwork");
		cls_plugin.CallStatic ("showVideoAds");
		#endif
	}

	public void setLogEnable()
	{
		#if UNITY_IOS
		
		#elif UNITY_ANDROID
		AndroidJavaClass cls_plugin = new AndroidJavaClass ("com.solvalorads.adnetwork.ZaprAdNetwork");
		cls_plugin.CallStatic ("setLogEnable",true);
		#endif
	}

	public void ZaprVideoAdCallback(string callBack)
	{
		zaprStatus = callBack;
		switch(callBack)
		{ 
		case "onVideoAdError" : 
			zaprStatus = "onVideoAdError";
			break;
		
		case "onAdReady" : 
			zaprStatus = "onAdReady";
			break;
		
		case "onVideoAdStarted" :
			zaprStatus = "onVideoAdStarted";
			MenuSystem.instance.gameObject.GetComponent<LevelSelection>().loadingScreen.SetActive(false);
			break;
		
		case "onVideoAdClicked" : 
			zaprStatus = "onVideoAdClicked";
			break;
		
		case "onVideoAdFinished" :
			zaprStatus = "onVideoAdFinished";
			AdManager.instance.VideoAdCallback("Zappr");
			AdManager.instance.isVideoAdCompleted = true;
			break;
		
		case "onVideoPlayerClosed" : 
			zaprStatus = "onVideoPlayerClosed";
			AdManager.instance.videoAdShowCalled = false;
			break;
		}
	}
}
