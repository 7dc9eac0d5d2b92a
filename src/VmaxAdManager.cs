/*
 * Drives the VMAX ad SDK for one interstitial and one rewarded video placement, and turns its
 * callbacks into static availability flags that other code reads. InititalizeVmax must run first:
 * it starts the SDK, builds both ad objects from the chosen network's property IDs, names this
 * GameObject as their callback handler and tags each with a request code (1 for rewarded video, 2
 * for interstitial). Callers then cache with the Request methods and show with the Show methods.
 * The plugin reports back through the public lowercase methods, which branch on the request code
 * string. A completed reward hands control back to AdManager.
 */
using System;
using UnityEngine;

public class VmaxAdManager : MonoBehaviour
{
	/// <summary>
	/// The first instance to wake becomes the shared instance; later ones leave it unchanged.
	/// </summary>
	public static VmaxAdManager instance = null;

	private VMAXPlugin vMaxPlugin;
	private VMAXPlugin vMaxPluginInterstial;
	private VMAXPlugin vMaxPluginIncentVideo;
	private RewardVideo rewardVideo;
	private WalletElement walletElement1;
	private string walletElementName= string.Empty;
	/// <summary>
	/// Rewarded video readiness: set when code 1 caches, and cleared on a cache failure, a
	/// dismissal or a completed reward.
	/// </summary>
	public static bool isVideoAvailable;
	/// <summary>
	/// Interstitial readiness: set when code 2 caches, and cleared on a cache failure or a
	/// dismissal.
	/// </summary>
	public static bool isInterstialAvailable;
	/// <summary>
	/// These hold the latest callback text: status for ad events, status1 for pause, status2 for
	/// reward playback.
	/// </summary>
	string status;
	string status1;
	string status2;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// adNetworkIndex must be a valid index into AdManager.adNetworks, or the lookup throws after
	/// the SDK starts but before the interstitial is built.
	/// </summary>
	public void InititalizeVmax(int adNetworkIndex)
	{
		
		VMAXPlugin.initVmaxSdk();
		vMaxPluginInterstial = new VMAXPlugin(AdManager.adNetworks [adNetworkIndex].propertyIDInterstial, VMAXPlugin.UX_INTERSTITIAL, false);
		vMaxPluginInterstial.setAppOrientation(VMAXPlugin.ORIENTATION_AUTO);
		vMaxPluginInterstial.setCallbackHandlerName(gameObject.name);
		// Callbacks compare against the string "2" to select the interstitial branches.
		vMaxPluginInterstial.setRequestCode(2);
		vMaxPluginInterstial.setAdListener();

		Debug.Log ("Vmax Init");

		// The wallet element, the reward video and the rewarded ad below all share this name.
		string walletElementName = "Gold Coins";
		WalletElement w= new WalletElement(walletElementName);
		w.setCallbackHandlerName(gameObject.name);
		w.setWalletListener();
		w.setCurrencyIcon("coin");

		RewardVideo rVideo = new RewardVideo(walletElementName);
		rVideo.setDelegate();
		rVideo.setCallbackHandlerName(gameObject.name);

		vMaxPluginIncentVideo = new VMAXPlugin(AdManager.adNetworks [adNetworkIndex].propertyIDIncentVideo, VMAXPlugin.UX_INTERSTITIAL, false);
		vMaxPluginIncentVideo.setAppOrientation(VMAXPlugin.ORIENTATION_AUTO);
		vMaxPluginIncentVideo.setCallbackHandlerName(gameObject.name);
		// Code 1 marks rewarded video events in every callback below.
		vMaxPluginIncentVideo.setRequestCode(1);
		vMaxPluginIncentVideo.setAdListener();
		vMaxPluginIncentVideo.initRewardedVideo(walletElementName);

	}

	void RequestBanner()
	{
		vMaxPlugin = new VMAXPlugin ("20846", VMAXPlugin.UX_BANNER, false);
		vMaxPlugin.setAppOrientation(VMAXPlugin.ORIENTATION_AUTO);
		vMaxPlugin.setCallbackHandlerName(gameObject.name);
		vMaxPlugin.setRequestCode(3);
		vMaxPlugin.setAdListener();

	}


	/// <summary>
	/// Throws NullReferenceException if InititalizeVmax has not run, since the ad objects exist
	/// only after it.
	/// </summary>
	public void RequestInterstial()
	{
		vMaxPluginInterstial.cacheAd();
	}

	public void RequestIncentVideo()
	{
		vMaxPluginIncentVideo.cacheAd();
	}

	/// <summary>
	/// Does not check isInterstialAvailable itself.
	/// </summary>
	public void ShowInterstial()
	{
		vMaxPluginInterstial.showAd ();
	}

	public void ShowIncentVideoAd() 
	{
			vMaxPluginIncentVideo.showAd();
			status = "Show Ad";
			status1 = "Show Ad";
			status2 = "Show Ad";
	}

	void InitializeVservAd(string adSpotId, int type)
	{
		vMaxPluginIncentVideo.setAdSpotId(adSpotId);
		vMaxPluginIncentVideo.setUxType(type);
	}

	/// <summary>
	/// Forwards app pause and resume to the rewarded video object only. The null check covers a
	/// pause that arrives before InititalizeVmax.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{	
		if(pauseStatus)
		{
			status1 = "Video Paused";
			if(vMaxPluginIncentVideo !=null)
			{
				vMaxPluginIncentVideo.onPause();
				vMaxPluginIncentVideo.pauseRefresh();
			}

		}
		else
		{
			if(vMaxPluginIncentVideo !=null)
			{
				vMaxPluginIncentVideo.onResume();
				vMaxPluginIncentVideo.resumeRefresh();
			}
			
		}

	}


	/// <summary>
	/// Codes other than 1 and 2 leave status unchanged.
	/// </summary>
	public void didFailedToLoadAd(string requestCode)
	{
		if(requestCode.Equals("1"))
		{
			status ="Video didFailedToLoadAd requestCode :"+ requestCode;
		}
		if(requestCode.Equals("2"))
		{
			status ="Interstial didFailedToLoadAd requestCode : " + requestCode;
		}
	}

	public void AdStateChanged(string requestCode)
	{
		status ="AdStateChanged requestCode : " + requestCode;
	}

	/// <summary>
	/// Each request code marks its own ad cached; a cached interstitial (code 2) leaves the video
	/// flag as it is.
	/// </summary>
	public void adViewDidCacheAd(string requestCode)
	{
		// This generic text stays only when the code is neither 1 nor 2.
		status ="Cached VIdeo";
	if(requestCode.Equals("1"))
		{
			isVideoAvailable = true;
			status ="VIdeo adViewDidCacheAd requestCode : " + requestCode;
		}
		if(requestCode.Equals("2"))
		{
			isInterstialAvailable = true;
			status ="Interstial adViewDidCacheAd requestCode : " + requestCode;
		}
	}


	public void adViewDidLoadAd(string requestCode)
	{
	if(requestCode.Equals("1"))
		{
			status ="VIdeo adViewDidLoadAd requestCode : " + requestCode;
		}
		if(requestCode.Equals("2"))
		{
			status ="Interstial adViewDidLoadAd requestCode : " + requestCode;
		}
	}

	public void didFailedToCacheAd(string requestCode)
	{
		status ="Failed to Cache";
	if(requestCode.Equals("1"))
		{
			isVideoAvailable = false;
			status ="VIdeo didFailedToCacheAd requestCode : " + requestCode;
		}
		if(requestCode.Equals("2"))
		{
			isInterstialAvailable = false;
			status ="Interstial didFailedToCacheAd requestCode : " + requestCode;
		}
	}

	public void onAdCollapsed(string requestCode)
	{
	if(requestCode.Equals("1"))
		{
			status ="VIdeo onAdCollapsed:" + requestCode;
		}
		if(requestCode.Equals("2"))
		{
			status ="Interstial onAdCollapsed requestCode : " +requestCode;
		}
	}

	public void didInteractWithAd(string requestCode)
	{
		if(requestCode.Equals("1"))
		{
			status ="VIdeo didInteractWithAd"+ requestCode;
		}
		if(requestCode.Equals("2"))
		{
			status ="Interstial didInteractWithAd requestCode : " + requestCode;		
		}
	}


	/// <summary>
	/// Only adViewDidCacheAd sets these flags, so a dismissed ad reads false until a new cacheAd
	/// succeeds.
	/// </summary>
	public void willDismissAd(string requestCode)
	{
	if(requestCode.Equals("1"))
		{
			isVideoAvailable=false;
		}
		if(requestCode.Equals("2"))
		{
			isInterstialAvailable=false;
			status ="Interstial willDismissAd requestCode : " + requestCode;
		}
	}

	public void willLeaveApp(string requestCode)
	{
		if(requestCode.Equals("1"))
		{
			status ="VIdeo willLeaveApp"+ requestCode;
		}
		if(requestCode.Equals("2"))
		{
			status ="Interstial willLeaveApp requestCode : " + requestCode;		
		}
	}

	/// <summary>
	/// For the rewarded video, this cancels AdManager's pending loading-screen call. It then logs a
	/// render-start event with the current session and score values, labelled Vmax.
	/// </summary>
	public void willPresentAd(string requestCode)
	{
	if(requestCode.Equals("1"))
		{
			AdManager.instance.CancelDisableLoadingScreenInvoke ();
			status ="VIdeo willPresentAd"+ requestCode;
			Param10.parameterPassed = "ad_network";
			FlurryClass.SendGenericEvent(EventName.Ads_Incentvid_Start_Render, Param1.UDID, Param2.SessionCount.ToString(),Param3.LifeTimeSessionTime.ToString(),Param4.CurrentSessionTime.ToString(),Param5.TopScore.ToString(),Param6.UnlockedTill.ToString(),Param7.LocationNumber.ToString(),Param8.CurrentScore.ToString(),Param9.ReviveCount.ToString(),"Vmax");
		}
		if(requestCode.Equals("2"))
		{
			status ="Interstial willPresentAd requestCode : " + requestCode;
		}
	}

	public void onConnectionFailure(string message)
	{
		status ="developer onConnectionFailure"+ message;
	}

	public void onRewardVideoPlaybackError(string error)
	{
		
		status2 = "developer onRewardVideoPlaybackError : " + error;
	}

	public void onRewardVideoInterrupted(string message)
	{
		status2 = "developer onRewardVideoInterrupted : " + message;	
		Debug.Log("VIDEO AD SKIPPED"+message);
	}

	/// <summary>
	/// Order: the completion flag is set first, then the loading screen is hidden and availability
	/// cleared, then AdManager's callback runs with the network name, and only after that is
	/// videoAdShowCalled reset.
	/// </summary>
	public void onRewardVideoCompleted(string reward)
	{
		AdManager.instance.isVideoAdCompleted = true;
		status2 = "developer onRewardVideoCompleted : " + reward;
		MenuSystem.instance.gameObject.GetComponent<LevelSelection> ().loadingScreen.SetActive (false);
		isVideoAvailable = false;
		AdManager.instance.VideoAdCallback ("Vmax");
		AdManager.instance.videoAdShowCalled = false;
	}

}
