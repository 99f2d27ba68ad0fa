/*
 * Tests the info message box, the rate-us dialog and its gift, interstitial ad states and timing,
 * saved data and string encryption. Each test starts through Host.Start or resets the engine on a
 * data folder. It then drives clicks and frames and checks drawn text, printed calls, static
 * fields and saved values. Reusing a folder stands for a restart.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class InfoAdAndDataTests
{
	[Fact]
	public void InfoMessageOkHidesItAndLetsTheGameGoOn()
	{
		Host.Start();
		GUIShowInfo.Show("hello", true);
		// The game is paused, so the OK button must set the time scale back to 1.
		Time.timeScale = 0f;
		Host.Frames(1);
		Assert.True(Host.Drew("label (370, 260, 590, 164) hello"));
		Host.Click(640, 490);
		Assert.False(Host.Drew("hello"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RatingFromTheHomePageGivesTheGiftOnce()
	{
		string data = Host.Start();
		// This button opens the rating dialog the first time.
		Host.Click(280, 738);
		Assert.True(Host.Drew("texture Textures/RateUs/rating_bg3"));
		Host.Click(840, 640);
		Assert.True(Host.Printed("Application.OpenURL " + Config.androidRateUrl));
		// Three missiles and three nitrogen from the first gift, plus three of each for rating,
		// give six.
		Assert.Equal(6, Config.missileCount);
		Assert.Equal(6, Config.nitrogenCount);

		// After a restart the gift is remembered: the button goes straight to the rating page, and
		// the count stays at six.
		Host.Start(data);
		Engine.output.Clear();
		Host.Click(280, 738);
		Assert.False(Host.Drew("rating_bg3"));
		Assert.True(Host.Printed("Application.OpenURL " + Config.androidRateUrl));
		Assert.Equal(6, GameDataSys.GetInt("missileCount", 0));
	}

	[Fact]
	public void RatingWithoutNetworkSaysSo()
	{
		Host.Start();
		Host.Click(280, 738);
		// The network is cut between opening the dialog and confirming, so the check is made on
		// confirm.
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Click(840, 640);
		Assert.True(Host.Drew(Language.notNetwork));
		Assert.False(Host.Printed("OpenURL"));
	}

	[Fact]
	public void RateUsIsAskedAfterEnoughPlaysAndNotAgainWithin24Hours()
	{
		Host.Start();
		// Four plays is below the threshold.
		GameDataSys.SetInt("playCount", 4);
		GUIShowInfo.determineShowRateUs = true;
		Host.Frames(1);
		Assert.False(GUIShowInfo.isShowRateUs);

		GameDataSys.SetInt("playCount", 5);
		GUIShowInfo.determineShowRateUs = true;
		Host.Frames(1);
		Assert.True(GUIShowInfo.isShowRateUs);
		// When the dialog shows at five plays, the next threshold is saved as nine, four plays
		// later.
		Assert.Equal(9, GameDataSys.GetInt("nextPlayCountShowRateUs", 0));
		Host.Click(330, 640);
		Assert.False(GUIShowInfo.isShowRateUs);

		// Twenty passes nine, yet no dialog appears within a day of the last one.
		GameDataSys.SetInt("playCount", 20);
		GUIShowInfo.determineShowRateUs = true;
		Host.Frames(1);
		Assert.False(GUIShowInfo.isShowRateUs);
	}

	[Fact]
	public void InterstitialEventsRequestAndDisplay()
	{
		Host.Start();
		AdMob.requestInterstital();
		// The status is 1 after a request and 3 after display.
		Assert.Equal(1, AdMob.adStatus);
		Assert.True(AdMob.isInterstitalReady());
		AdMob.displayInterstital();
		Assert.Equal(3, AdMob.adStatus);
		Assert.True(AdMob.adDismissed);
		Assert.True(Host.Printed("interstitial shown"));
	}

	[Fact]
	public void AnAdIsShownOnceAfterTheIdleTime()
	{
		Host.Start();
		AdMob.requestInterstital();
		AdMob.ShowAdAfterTime(1f);
		// The ad waits out the idle time: it is not shown within 45 frames, but it is shown within
		// 10 more.
		Host.Frames(45);
		Assert.False(Host.Printed("interstitial shown"));
		Host.Frames(10);
		Assert.True(Host.Printed("interstitial shown"));

		Engine.output.Clear();
		// A second request and timer show nothing, so the idle ad is shown only once.
		AdMob.requestInterstital();
		AdMob.ShowAdAfterTime(1f);
		Host.Frames(60);
		Assert.False(Host.Printed("interstitial shown"));
	}

	[Fact]
	public void SavedDataSurvivesARestart()
	{
		string data = Host.NewData();
		Engine.Reset(data);
		GameDataSys.SetInt("empiricalValue", 42);
		GameDataSys.SetBool("isPlaySound", false);
		GameDataSys.SetString("bestMingci", "1,3,");
		GameDataSys.Flush();
		Engine.Reset(data);
		Assert.Equal(42, GameDataSys.GetInt("empiricalValue", 0));
		Assert.False(GameDataSys.GetBool("isPlaySound", true));
		Assert.Equal("1,3,", GameDataSys.GetString("bestMingci"));
		// A missing string reads as null without a default, and as the default when one is given.
		Assert.Null(GameDataSys.GetString("lastTimeShowRateUs"));
		Assert.Equal("none", GameDataSys.GetString("lastTimeShowRateUs", "none"));
	}

	[Fact]
	public void EncryptionRoundTripsAndAWrongKeyFails()
	{
		// Non-ASCII text and quotes check that the round trip keeps every character.
		string text = "赛道 <track laps=\"3\"/>";
		string secret = StringEncryption.Encrypt(text, "my key");
		Assert.NotEqual(text, secret);
		Assert.Equal(text, StringEncryption.Decrypt(secret, "my key"));
		// A wrong key throws CryptographicException rather than returning other text.
		Assert.Throws<CryptographicException>(() => StringEncryption.Decrypt(secret, "other key"));
		// The one-argument overloads use a built-in key and still round trip.
		Assert.Equal(text, StringEncryption.Decrypt(StringEncryption.Encrypt(text)));
		// Input that is not base64 also surfaces as CryptographicException.
		Assert.Throws<CryptographicException>(() => StringEncryption.Decrypt("not base64"));

		string encoded = StaticConfig.encodeString("Moto 123");
		Assert.NotEqual("Moto 123", encoded);
		Assert.Equal("Moto 123", StaticConfig.decodeString(encoded));
	}
}
