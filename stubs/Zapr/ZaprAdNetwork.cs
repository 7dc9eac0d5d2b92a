// Stand-in for the Zapr video-ad Java class com.solvalorads.adnetwork.ZaprAdNetwork: registers handlers with
// the AndroidJavaObject stand-in. loadVideoAds is ready at once and showVideoAds plays at once; the answers go,
// as the Java side sends them, by SendMessage to the object "ZaprCall", method "ZaprVideoAdCallback".
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

#pragma warning disable CA2255 // the contract registers plug-in stand-ins from a module initializer
static class ZaprAdNetwork
{
	const string ClassName = "com.solvalorads.adnetwork.ZaprAdNetwork";

	[ModuleInitializer]
	internal static void Register()
	{
		AndroidJavaObject.Handlers[ClassName + ".initZaprSDKAd"] = args => null;
		AndroidJavaObject.Handlers[ClassName + ".setLogEnable"] = args => null;
		AndroidJavaObject.Handlers[ClassName + ".loadVideoAds"] = args => {
			Send("onAdReady");
			return null;
		};
		AndroidJavaObject.Handlers[ClassName + ".showVideoAds"] = args => {
			Send("onVideoAdStarted");
			Send("onVideoAdFinished");
			Send("onVideoPlayerClosed");
			return null;
		};
	}

	static void Send(string status)
	{
		GameObject receiver = Engine.Find("ZaprCall");
		if (receiver == null) {
			Console.WriteLine("[Zapr] no object 'ZaprCall' for " + status);
			return;
		}
		receiver.SendMessage("ZaprVideoAdCallback", status);
	}
}
