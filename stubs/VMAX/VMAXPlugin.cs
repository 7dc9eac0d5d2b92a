// Stand-in for the VMAX ad network's Unity plug-in (global VMAXPlugin, RewardVideo, VmaxNativeAd): no ads and
// no network. cacheAd caches at once and showAd plays at once; each answers through SendMessage to the object
// named by setCallbackHandlerName, with the request code (as a string), in the order the network sends them:
// cache -> adViewDidCacheAd; show -> willPresentAd, (rewarded video) onRewardVideoCompleted, willDismissAd,
// onAdCollapsed. Showing with nothing cached answers didFailedToLoadAd.
using System;
using UnityEngine;

public class VMAXPlugin
{
	public const int UX_BANNER = 0;
	public const int UX_INTERSTITIAL = 1;
	public const int ORIENTATION_AUTO = 0;

	string adSpotId;
	int uxType;
	int orientation;
	string handlerName;
	int requestCode;
	bool listening;
	bool cached;
	string rewardWallet;

	public VMAXPlugin(string adSpotId, int uxType, bool enableTestMode)
	{
		this.adSpotId = adSpotId;
		this.uxType = uxType;
	}

	public static void initVmaxSdk()
	{
		Console.WriteLine("[VMAX] initVmaxSdk");
	}

	public void setAppOrientation(int orientation) { this.orientation = orientation; }
	public void setCallbackHandlerName(string name) { handlerName = name; }
	public void setRequestCode(int code) { requestCode = code; }
	public void setAdListener() { listening = true; }
	public void setAdSpotId(string adSpotId) { this.adSpotId = adSpotId; }
	public void setUxType(int uxType) { this.uxType = uxType; }
	public void initRewardedVideo(string walletElementName) { rewardWallet = walletElementName; }
	public void onPause() { }
	public void onResume() { }
	public void pauseRefresh() { }
	public void resumeRefresh() { }

	public void cacheAd()
	{
		Console.WriteLine("[VMAX] cacheAd spot " + adSpotId + " code " + requestCode);
		cached = true;
		Send("adViewDidCacheAd", requestCode.ToString());
	}

	public void showAd()
	{
		Console.WriteLine("[VMAX] showAd spot " + adSpotId + " code " + requestCode);
		string code = requestCode.ToString();
		if (!cached) {
			Send("didFailedToLoadAd", code);
			return;
		}
		cached = false;
		Send("willPresentAd", code);
		if (rewardWallet != null) {
			Send("onRewardVideoCompleted", "1");
		}
		Send("willDismissAd", code);
		Send("onAdCollapsed", code);
	}

	void Send(string method, string arg)
	{
		if (!listening || string.IsNullOrEmpty(handlerName)) {
			return;
		}
		GameObject handler = Engine.Find(handlerName);
		if (handler == null) {
			Console.WriteLine("[VMAX] no handler object '" + handlerName + "' for " + method);
			return;
		}
		handler.SendMessage(method, arg);
	}
}

public class RewardVideo
{
	string walletElementName;
	string handlerName;

	public RewardVideo(string walletElementName)
	{
		this.walletElementName = walletElementName;
	}

	public void setDelegate() { }
	public void setCallbackHandlerName(string name) { handlerName = name; }
}

public class VmaxNativeAd
{
}
