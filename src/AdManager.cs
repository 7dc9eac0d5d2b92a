using UnityEngine;

/// <summary>
/// Starts and drives the ad networks. adNetworks holds the set-up read by AdConfigResponse, one
/// slot per network: inmobi 0, admob 1, pokkt 2, seventynine 3, vmax 4, zapr 5. Only vmax and zapr
/// have plug-ins in the game, so only they are started; among the enabled ones the lowest priority
/// rank is shown first. A finished rewarded video pays out to the screen that asked for it: the
/// revive on WatchVideoState, energy on any other screen.
/// </summary>
public class AdManager : MonoBehaviour
{
	public const int VMAX = 4;
	public const int ZAPR = 5;

	public static AdManager instance;

	/// <summary>
	/// Allocated here, because the loading scene fills it before any AdManager wakes.
	/// </summary>
	public static AdNetworks[] adNetworks = new AdNetworks[6];

	public bool videoAdShowCalled { get; set; }
	public bool isVideoAdCompleted { get; set; }

	/// <summary>
	/// Rewarded videos shown this session; Global.incentiveVideoCap is the limit.
	/// </summary>
	public int incentVideoShownCount;

	// Seconds the loading screen may stay up waiting for a video to start.
	const float loadingScreenTimeOut = 5.0f;

	bool isVmaxStarted;
	bool isZaprInitCalled;
	bool isZaprStarted;
	StateID videoRequestedBy = StateID.NullStateID;

	void Awake ()
	{
		// The first instance wins and is kept across scene loads; later ones leave it unchanged.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	/// <summary>
	/// Starts each enabled network once the set-up has been read. The interstitial is requested
	/// before the video.
	/// </summary>
	public void RequestVideo ()
	{
		InitAdNetworks ();

		if (isVmaxStarted) {
			if (!Global.isAdFree && adNetworks [VMAX].isInterstial && !VmaxAdManager.isInterstialAvailable) {
				VmaxAdManager.instance.RequestInterstial ();
			}
			if (adNetworks [VMAX].isIncentVideo && !VmaxAdManager.isVideoAvailable) {
				VmaxAdManager.instance.RequestIncentVideo ();
			}
		}
		if (isZaprStarted && ZaprCall.instance != null && ZaprCall.instance.zaprStatus != "onAdReady") {
			ZaprCall.instance.LoadVideo ();
		}
	}

	void InitAdNetworks ()
	{
		if (!isVmaxStarted && adNetworks [VMAX] != null && adNetworks [VMAX].isEnabled && VmaxAdManager.instance != null) {
			VmaxAdManager.instance.InititalizeVmax (VMAX);
			isVmaxStarted = true;
		}
		if (!isZaprInitCalled && adNetworks [ZAPR] != null && ZaprCall.instance != null) {
			// The plug-in starts the SDK only when the flag passed is set.
			isZaprInitCalled = true;
			isZaprStarted = adNetworks [ZAPR].isEnabled && adNetworks [ZAPR].isIncentVideo;
			ZaprCall.instance.InitZaprSDK (isZaprStarted, ZAPR);
		}
	}

	public bool IsVideoAdsAvailable ()
	{
		return incentVideoShownCount < Global.incentiveVideoCap && GetReadyNetwork (false) != -1;
	}

	/// <summary>
	/// Shows a rewarded video for the current screen. The loading screen covers the wait and is
	/// taken down by the network when the video starts, or by the time-out if it never does.
	/// </summary>
	public void DisplayVideoAd ()
	{
		int index = GetReadyNetwork (false);
		if (index == -1 || incentVideoShownCount >= Global.incentiveVideoCap) {
			RequestVideo ();
			return;
		}

		videoAdShowCalled = true;
		isVideoAdCompleted = false;
		videoRequestedBy = Global.currentStateID;
		incentVideoShownCount++;
		SendVideoEvent (EventName.Ads_Incentvid_Start, adNetworks [index].networkName);

		MenuSystem.instance.GetComponent<LevelSelection> ().loadingScreen.SetActive (true);
		Invoke ("DisableLoadingScreen", loadingScreenTimeOut);

		switch (index) {
		case VMAX:
			VmaxAdManager.instance.ShowIncentVideoAd ();
			break;
		case ZAPR:
			ZaprCall.instance.ShowVideo ();
			break;
		}
	}

	/// <summary>
	/// Called by the network handler when a rewarded video has played to the end.
	/// </summary>
	public void VideoAdCallback (string network)
	{
		CancelDisableLoadingScreenInvoke ();
		SendVideoEvent (EventName.Ads_Incentvid_End, network);

		StateID requestedBy = videoRequestedBy;
		videoRequestedBy = StateID.NullStateID;
		if (requestedBy == StateID.WatchVideoState) {
			WatchVideoState.instance.ReviveAfterVideo ();
		} else {
			EnergySystem.instance.AdEPAfterWatchAd ();
			EnergySystem.instance.StartCoroutine (EnergySystem.instance.ShowAddEffect ("WatchAds", EnergySystem.watchAdsFreeLifeEP));
		}
		// The network closes the video after this callback; the next one is cached after that.
		Invoke ("RequestVideo", 1.0f);
	}

	public void CancelDisableLoadingScreenInvoke ()
	{
		CancelInvoke ("DisableLoadingScreen");
	}

	/// <summary>
	/// Time-out for a video that never started: the loading screen is still up, so the request
	/// is given up and the back key works again.
	/// </summary>
	void DisableLoadingScreen ()
	{
		GameObject loadingScreen = MenuSystem.instance.GetComponent<LevelSelection> ().loadingScreen;
		if (loadingScreen.activeSelf) {
			loadingScreen.SetActive (false);
			videoAdShowCalled = false;
			videoRequestedBy = StateID.NullStateID;
		}
	}

	/// <summary>
	/// Called once per game over. The attempt number of this run (AIHandler.attemptCounter) is
	/// compared with the slot for the player's total deaths: every interstitialShowOnAttemptNumberSlot1
	/// attempts below attemptValueForSlot1 deaths, Slot2 below attemptValueForSlot2, Slot3 after.
	/// No interstitial for ad-free players, after a revive video in this run, or for a run that
	/// reached percentToCheckHighScore percent of the best score it started with. Returns true when
	/// one was shown.
	/// </summary>
	public bool ShowInterstitialIfDue ()
	{
		if (Global.isAdFree) {
			return false;
		}
		if (Global.skipInterstitial_IfReviveVideoWatched) {
			// The revive video counts as this run's ad.
			Global.deathCounterShowAd = 0;
			return false;
		}

		Global.deathCounterForInterstitialSlot++;
		int showOnAttempt = Global.interstitialShowOnAttemptNumberSlot3;
		if (Global.deathCounterForInterstitialSlot < Global.attemptValueForSlot1) {
			showOnAttempt = Global.interstitialShowOnAttemptNumberSlot1;
		} else if (Global.deathCounterForInterstitialSlot < Global.attemptValueForSlot2) {
			showOnAttempt = Global.interstitialShowOnAttemptNumberSlot2;
		}

		int attempt = AIHandler.instance.attemptCounter;
		int startBest = AIHandler.instance.highScoreForCheckAd;
		bool isNearBest = startBest > 0 && Global.currentScore * 100 >= startBest * Global.percentToCheckHighScore;
		int index = GetReadyNetwork (true);

		if (attempt < showOnAttempt || isNearBest || index == -1) {
			// Not shown: the next run is one attempt further on.
			Global.deathCounterShowAd = attempt;
			if (index == -1) {
				RequestVideo ();
			}
			return false;
		}

		Global.deathCounterShowAd = 0;
		switch (index) {
		case VMAX:
			VmaxAdManager.instance.ShowInterstial ();
			break;
		}
		Invoke ("RequestVideo", 1.0f);
		return true;
	}

	/// <summary>
	/// The started network with a cached ad of that kind and the lowest priority rank, or -1.
	/// </summary>
	int GetReadyNetwork (bool isInterstitial)
	{
		int bestIndex = -1;
		int bestRank = 0;
		for (int i = 0; i < adNetworks.Length; i++) {
			if (!IsNetworkReady (i, isInterstitial)) {
				continue;
			}
			int rank = isInterstitial ? adNetworks [i].priorityRankForInterstial : adNetworks [i].priorityRankForIncentVideo;
			if (bestIndex == -1 || rank < bestRank) {
				bestIndex = i;
				bestRank = rank;
			}
		}
		return bestIndex;
	}

	bool IsNetworkReady (int index, bool isInterstitial)
	{
		switch (index) {
		case VMAX:
			if (!isVmaxStarted) {
				return false;
			}
			if (isInterstitial) {
				return adNetworks [VMAX].isInterstial && VmaxAdManager.isInterstialAvailable;
			}
			return adNetworks [VMAX].isIncentVideo && VmaxAdManager.isVideoAvailable;
		case ZAPR:
			return !isInterstitial && isZaprStarted && ZaprCall.instance != null && ZaprCall.instance.zaprStatus == "onAdReady";
		}
		return false;
	}

	void SendVideoEvent (string eventName, string network)
	{
		Param10.parameterPassed = "ad_network";
		FlurryClass.SendGenericEvent (eventName, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScore.ToString (), Param9.ReviveCount.ToString (), network);
	}
}
