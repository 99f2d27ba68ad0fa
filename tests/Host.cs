using System;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program on the example's scene and plays the host's part, as the example's commands do.</summary>
static class Host
{
	public static string NewData()
	{
		return Path.Combine(Path.GetTempPath(), "moto-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>A start of the program; the updates check is left out unless asked for (it was done today).</summary>
	public static string Start(string data = null, bool checkUpdates = false)
	{
		data = data ?? NewData();
		Engine.printToConsole = false;
		UnityEngine.Random.InitState(7);
		Engine.Reset(data);
		if (!checkUpdates)
		{
			PlayerPrefs.SetString("lastShowUpdatesTime", DateTime.Now.ToString());
			PlayerPrefs.Save();
		}
		// What a new process would not remember.
		CheckForUpdates.hasNewVersion = false;
		StaticConfig.Moto = null;
		StaticConfig.Road = null;
		Config.currentRoadProductId = 0;
		GUIShowInfo.Hide();
		GUIShowInfo.determineShowRateUs = false;
		Config.showAdWhileIdle = true;
		AdMob.adStatus = 0;
		if (AdMob.isInterstitalReady()) AdMob.displayInterstital();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scene.Build(data);
		Frames(2);
		return data;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	public static void Click(float x, float y)
	{
		Event.Set(EventType.MouseDown, new Vector2(x, y));
		Engine.Frame();
		Event.Set(EventType.MouseUp, new Vector2(x, y));
		Frames(2);
	}

	public static void Drag(float x1, float x2, float y)
	{
		Event.Set(EventType.MouseDown, new Vector2(x1, y));
		Engine.Frame();
		Event.Set(EventType.MouseDrag, new Vector2(x2, y));
		Engine.Frame();
		Event.Set(EventType.MouseUp, new Vector2(x2, y));
		Frames(30);
	}

	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Frame();
	}

	/// <summary>Runs frames in real time until the condition holds, for answers from the server.</summary>
	public static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Assert.True(condition());
	}

	public static bool Drew(string text)
	{
		return GUI.drawn.Exists(line => line.Contains(text));
	}

	public static bool Printed(string text)
	{
		return Engine.output.Exists(line => line.Contains(text));
	}

	public static bool Active(string path)
	{
		GameObject go = Scene.Find(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>From the track screen, the race on the centred track.</summary>
	public static void StartRace()
	{
		Scene.Find("Screen/GUIHomePage").SetActive(false);
		Scene.Find("Screen/GUISelectRoad").SetActive(true);
		Frames(2);
		Click(1000, 530);
		Frames(2);
	}

	public static string ServerOrders()
	{
		return new WebClient().DownloadString("https://updates.example/record/orders");
	}
}
