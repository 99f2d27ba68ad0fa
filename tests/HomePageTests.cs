/*
 * Checks the home page through the Host helpers. Each test starts the program on a new or reused
 * data folder and drives it with clicks at screen coordinates and with keys. It then reads back
 * drawn text, printed calls, static config and saved values. Passing the same folder to Host.Start
 * or Engine.Reset again stands for a restart, so only saved state carries over. The tests share
 * static state and run one at a time.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class HomePageTests
{
	[Fact]
	public void StartReadsConfigGivesFirstGiftAndStartOpensBikeSelection()
	{
		string data = Host.Start();
		// Six bikes, twelve tracks and six prop packs are read from the config.
		Assert.Equal(new[] { 6, 12, 6 }, new[] { StaticConfig.Moto.Length, StaticConfig.Road.Length, StaticConfig.Prop.Length });
		Assert.Equal("$4.99", StaticConfig.RoadAll.FormattedPrice);
		// Only the lowest bit is set, so only the first track is open at first.
		Assert.Equal(1, Config.roadLockStatus);
		Assert.True(Host.Drew("texture recommend/corner"));
		Assert.Empty(Engine.errors);

		// This spot on the home page opens bike selection, not the track screen.
		Host.Click(1100, 720);
		Assert.False(Host.Active("Screen/GUIHomePage"));
		Assert.True(Host.Active("Screen/GUISelectMoto"));

		// Reloading from the data folder shows that the first gift of three missiles and three
		// nitrogen was written to disk, not just held in memory.
		Engine.Reset(data);
		Assert.Equal(3, GameDataSys.GetInt("missileCount", 0));
		Assert.Equal(3, GameDataSys.GetInt("nitrogenCount", 0));
	}

	[Fact]
	public void ConfigReadsTheSameOnADeviceWithDecimalCommas()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under a decimal-comma culture, a culture-dependent parse would misread 0.5 and 4.99, so
		// these asserts check that the config reads the same either way.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Host.Start();
			Assert.Equal(0.5f, StaticConfig.Road[0].HeadmostMotoPosition.y);
			Assert.Equal(4.99f, StaticConfig.RoadAll.Price);
		}
		finally
		{
			// Restored in finally because CurrentCulture is shared with the tests that run after
			// this one.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ADebugBuildTurnsOnTheActivitysDebugModeOnlyOnAndroid()
	{
		Debug.isDebugBuild = true;
		try
		{
			Host.Start();
			// The first start runs on Android, the platform the finally block puts back, and there
			// the debug call is printed.
			Assert.True(Host.Printed("activity.setDebug(True)"));
			Application.platform = RuntimePlatform.WindowsEditor;
			// On the editor platform the same debug build starts without errors and draws the
			// store label.
			Host.Start();
			Assert.Empty(Engine.errors);
			Assert.True(Host.Drew("IAB v1.0.0"));
		}
		finally
		{
			Debug.isDebugBuild = false;
			Application.platform = RuntimePlatform.Android;
		}
	}

	[Fact]
	public void FirstGiftIsNotGivenOverSavedCounts()
	{
		string data = Host.NewData();
		Engine.Reset(data);
		// A missile count saved before the first start marks an existing player.
		GameDataSys.SetInt("missileCount", 1);
		GameDataSys.Flush();
		Host.Start(data);
		Assert.Equal(1, GameDataSys.GetInt("missileCount", 0));
		// The -100 default comes back, so no nitrogen key was written at all: the gift is skipped
		// whole, not merged with the saved counts.
		Assert.Equal(-100, GameDataSys.GetInt("nitrogenCount", -100));
	}

	[Fact]
	public void SoundSwitchIsSavedAcrossARestart()
	{
		string data = Host.Start();
		AudioSource music = Scene.Find("GameSounds").transform.GetComponentsInChildren<AudioSource>()[0];
		Assert.True(music.isPlaying);
		// This button switches sound off and stops the music at once.
		Host.Click(100, 738);
		Assert.False(Config.isPlaySound);
		Assert.False(music.isPlaying);
		// Asking for music again must not restart it while the switch is off.
		GameSounds.PlayBackgroundMusic();
		Assert.False(music.isPlaying);
		// A restart on the same folder reads the switch back and draws the off button.
		Host.Start(data);
		Assert.False(Config.isPlaySound);
		Assert.True(Host.Drew("button GUIHomePage.homepage_btn_sound_off"));
	}

	[Fact]
	public void UpdatesDialogShowsTheServersNewerVersionOnce()
	{
		string data = Host.Start(checkUpdates: true);
		// Until runs up to 500 real-time frames, because the answer comes from a server.
		Host.Until(() => Host.Drew("label (300, 90, 680, 80) 发现新版本"));
		Assert.Equal("1.1.0", CheckForUpdates.version);
		// Accepting opens the store page and closes the window.
		Host.Click(400, 610);
		Assert.True(Host.Printed("Application.OpenURL market://details?id=com.example.motoracing"));
		Assert.False(Host.Drew("window"));

		// The check is made once a day.
		Host.Start(data, checkUpdates: true);
		// Host.Start clears hasNewVersion, so it stays false only if no second check ran.
		Host.Frames(50);
		Assert.False(CheckForUpdates.hasNewVersion);
	}

	[Fact]
	public void HouseAdOpensThePromotedGame()
	{
		Host.Start();
		Host.Click(60, 60);
		Assert.True(Host.Printed("Application.OpenURL market://details?id=com.example.promoted"));
	}

	[Fact]
	public void EscapeOpensTheQuitBoxAndCancelAndTryWork()
	{
		Host.Start();
		Host.Key(KeyCode.Escape);
		Host.Frames(1);
		Assert.True(Host.Drew("button Textures/exit/button_exit"));
		// The left button of the quit box opens the promoted game, and the right one cancels.
		Host.Click(400, 700);
		Assert.True(Host.Printed("Application.OpenURL market://details?id=com.example.promoted"));
		Host.Click(870, 700);
		Assert.False(Host.Drew("window"));
		Assert.False(Application.isQuitting);
	}

	[Fact]
	public void ExitShowsAReadyInterstitialThenQuits()
	{
		Host.Start();
		AdMob.requestInterstital();
		Host.Key(KeyCode.Escape);
		// The middle button exits.
		Host.Click(640, 700);
		Host.Frames(2);
		int shown = Engine.output.FindIndex(l => l.Contains("interstitial shown"));
		// The ad line must come before the quit line, so the ad is shown before quitting.
		Assert.True(shown >= 0 && Engine.output.FindIndex(l => l == "Application.Quit") > shown);
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void ExitWithNoAdQuitsAtOnce()
	{
		Host.Start();
		// Any ad made ready during start is shown and used up here, so none is ready at exit.
		if (AdMob.isInterstitalReady()) AdMob.displayInterstital();
		Engine.output.Clear();
		Host.Key(KeyCode.Escape);
		Host.Click(640, 700);
		Host.Frames(1);
		// With no ad ready, the quit is the only output.
		Assert.Equal(new[] { "Application.Quit" }, Engine.output.ToArray());
	}
}
