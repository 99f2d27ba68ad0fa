// Stand-in for the AdMob Android plugin (AdMobAndroid, AdMobAndroidManager). No ad network is reached:
// a request makes an interstitial ready and raises interstitialReceivedAdEvent; displaying it prints it
// and raises interstitialDismissingScreenEvent, as when the player closes the ad.
using System;
using UnityEngine;

public static class AdMobAndroidManager
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialLeavingApplicationEvent;
	public static event Action interstitialDismissingScreenEvent;

	internal static void Received() { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
	internal static void Dismissed() { if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent(); }
}

public static class AdMobAndroid
{
	static bool interstitialReady;

	public static void init(string publisherId) { Engine.Print("AdMob.init " + publisherId); }

	public static void setTestDevices(string[] testDevices) { }

	public static void requestInterstital(string publisherId)
	{
		Engine.Print("AdMob.requestInterstital");
		interstitialReady = true;
		AdMobAndroidManager.Received();
	}

	public static bool isInterstitalReady() { return interstitialReady; }

	public static void displayInterstital()
	{
		if (!interstitialReady) return;
		interstitialReady = false;
		Engine.Print("AdMob.displayInterstital: interstitial shown");
		AdMobAndroidManager.Dismissed();
	}
}
