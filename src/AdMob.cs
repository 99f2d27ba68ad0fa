using UnityEngine;

public class AdMob : MonoBehaviour
{
#if UNITY_ANDROID
	public static int adStatus=0;//0:nothing;1:received ready;3:left app or dismissed;-1:failed
	public static bool adDismissed=false;
	
	private static string[] testDevices={"TEST_DEVICE_ID_1","TEST_DEVICE_ID_2"};
	private const string androidPublisherId="YOUR_ANDROID_PUBLISHER_ID";
	private const string iosPublisherId = "YOUR_IOS_PUBLISHER_ID";
	private float showInterstitialTime = float.MaxValue;
#endif
	private static float showAdAfterSeconds = -1f;
	
	void Awake ()
	{
#if UNITY_ANDROID
		//Listen for any messages that come back from the plugin
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEventHandler;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEventHandler;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEventHandler;
		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEventHandler;
		
		AdMobAndroid.init(androidPublisherId);
		
		if (Debug.isDebugBuild)
		{
			AdMobAndroid.setTestDevices(testDevices);
		}
#endif
	}
	
	void Update ()
	{
#if UNITY_ANDROID
		if (showAdAfterSeconds > 0)
		{
			showInterstitialTime = Time.time + showAdAfterSeconds;
			showAdAfterSeconds = -1f;
		}
		
		if (Time.time > showInterstitialTime)
		{
			showInterstitialTime = float.MaxValue;
			ShowInterstitalAd();
		}
#endif
	}
	
	/// <summary>
	/// 声明在fSeconds秒后弹出广告
	/// </summary>
	public static void ShowAdAfterTime(float fSeconds)
	{
		showAdAfterSeconds = fSeconds;
	}
	
#if UNITY_ANDROID
	#region Interstitial Events

	private static void interstitialReceivedAdEventHandler()
	{
		adStatus=1;
		Debug.Log("------------interstitialReceivedAdEvent");
	}

	
	private static void interstitialFailedToReceiveAdEventHandler(string error)
	{
		adStatus=-1;
		adDismissed=false;
		Debug.Log("------------interstitialFailedToReceiveAdEvent: " + error);
	}

	
	private static void interstitialLeavingApplicationEventHandler()
	{
		adStatus=3;
		Debug.Log("------------interstitialLeavingApplicationEvent");
		adDismissed=true;
	}
	
	private static void interstitialDismissingScreenEventHandler()
	{
		adStatus=3;
		adDismissed=true;
	}

	#endregion
	
	public static void requestInterstital()
	{
		if (isInterstitalReady())
		{
			return;
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log("------------Request interstitial AD------------");
		}
		adDismissed=false;
		adStatus=0;
		AdMobAndroid.requestInterstital(androidPublisherId);
	}

	public static bool isInterstitalReady()
	{
		bool result=AdMobAndroid.isInterstitalReady();
		if (Debug.isDebugBuild && result)
		{
			Debug.Log("isInterstitalReady = true");
		}
		return result;
	}
	
	public static void ShowInterstitalAd()
	{
		if (Config.showAdWhileIdle && isInterstitalReady())
		{
			Config.showAdWhileIdle = false;
			displayInterstital();
		}
	}

	public static void displayInterstital()
	{
		adStatus=0;
		AdMobAndroid.displayInterstital();
	}
#endif
}
