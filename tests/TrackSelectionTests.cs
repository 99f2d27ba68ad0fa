/*
 * Tests the track screen: each track's details, swiping between tracks, going back and starting a
 * race on an open track. It also covers the unlock dialogs for one track, for all tracks, for a
 * track behind a locked one, and with no network. OpenTracks switches screens directly, while
 * Host.Drag and Host.Click act at screen coordinates.
 */
using UnityEngine;
using Xunit;

public class TrackSelectionTests
{
	static void OpenTracks()
	{
		// Swaps the active screens by hand instead of going through bike selection.
		Scene.Find("Screen/GUIHomePage").SetActive(false);
		Scene.Find("Screen/GUISelectRoad").SetActive(true);
		Host.Frames(2);
	}

	[Fact]
	public void TracksShowTheirDetailsSwipeAndGoBack()
	{
		Host.Start();
		OpenTracks();
		Assert.True(Host.Drew("label (400, 360, 435, 78) 海滨公路"));
		Assert.True(Host.Drew("label (400, 96, 140, 38) 新手赛"));
		Assert.True(Host.Drew("label (40, 620, 1200, 150) 海滨公路，2圈。"));
		Assert.False(Host.Drew("立即解锁"));
		Assert.True(Host.Drew("冠军：300"));
		Assert.True(Host.Drew("button GUISelectRoad.car_lock"));

		// Dragging from x 900 to 600 moves to the next track, and dragging from 600 to 900 goes
		// back.
		Host.Drag(900, 600, 120);
		Assert.True(Host.Drew("label (400, 360, 435, 78) 沙漠峡谷"));
		Assert.True(Host.Drew("在上一条赛道获得前两名即可解锁，或花$0.99立即解锁。"));
		Host.Drag(600, 900, 120);
		Assert.True(Host.Drew("label (400, 360, 435, 78) 海滨公路"));

		// The back button returns to bike selection.
		Host.Click(1150, 50);
		Assert.False(Host.Active("Screen/GUISelectRoad"));
		Assert.True(Host.Active("Screen/GUISelectMoto"));
	}

	[Fact]
	public void SwipeRightAtTheFirstTrackBouncesBack()
	{
		Host.Start();
		OpenTracks();
		// At the first track, a back swipe leaves it in place.
		Host.Drag(600, 900, 120);
		Assert.True(Host.Drew("label (400, 360, 435, 78) 海滨公路"));
	}

	[Fact]
	public void AnUnlockedTrackStartsTheRaceAndTheChoiceIsSaved()
	{
		string data = Host.Start();
		// The value 3 sets bits 0 and 1, which opens the first two tracks.
		Config.roadLockStatus = 3;
		OpenTracks();
		Host.Drag(900, 600, 120);
		Host.Click(1000, 530);
		Assert.True(Host.Active("Screen/GUIMainPage"));
		Assert.False(Host.Active("Screen/GUISelectRoad"));
		Assert.NotNull(GameObject.Find("saidao_02(Clone)"));
		Engine.Reset(data);
		// The second track is saved as index 1.
		Assert.Equal(1, GameDataSys.GetInt("selectedRoad", 0));
	}

	[Fact]
	public void BuyingALockedTrackAsksTheStoreWhichAnswersUnpaid()
	{
		Host.Start();
		OpenTracks();
		Host.Drag(900, 600, 120);
		// On a locked track, the same button opens the unlock dialog.
		Host.Click(1000, 530);
		Assert.True(Host.Drew("解锁赛道"));
		Assert.True(Host.Drew("只需$0.99即可解锁赛道沙漠峡谷！"));
		Host.Click(600, 490);
		Assert.True(Host.Printed("activity.callPurchase(road_one, 沙漠峡谷, 0.99)"));
		// The track's index is kept for the road_one purchase to use.
		Assert.Equal(1, Config.currentRoadProductId);
		Host.Frames(2);
		// No payment comes back, so the failure message shows and the lock stays at 1.
		Assert.True(Host.Drew("购买失败！"));
		Assert.Equal(1, Config.roadLockStatus);
		Host.Click(640, 490);
		Assert.False(Host.Drew("购买失败！"));
	}

	[Fact]
	public void ABoughtTrackShowsItsUnlockedDescription()
	{
		Host.Start();
		OpenTracks();
		Host.Drag(900, 600, 120);
		Host.Click(1000, 530);
		Host.Click(600, 490);
		// The success arrives after the confirm, so road_one unlocks the track kept from it.
		GameObject.Find("EventListener").SendMessage("PurchaseSuccessEvent", "road_one|o5");
		Host.Click(640, 490);
		Assert.True(Host.Drew("label (40, 620, 1200, 150) 沙漠峡谷，2圈。"));
		Assert.False(Host.Drew("立即解锁"));
	}

	[Fact]
	public void UnlockAllAsksForTheAllTracksProduct()
	{
		Host.Start();
		OpenTracks();
		// This button opens the unlock-all dialog.
		Host.Click(680, 530);
		Assert.True(Host.Drew("只需$4.99即可解锁全部赛道！"));
		Host.Click(600, 490);
		Assert.True(Host.Printed("activity.callPurchase(road_all, BuyAllRoad, 4.99)"));
	}

	[Fact]
	public void ATrackBehindALockedOneIsNotSold()
	{
		Host.Start();
		OpenTracks();
		Host.Drag(900, 600, 120);
		Host.Drag(900, 600, 120);
		// This is the third track, while the second is still locked.
		Host.Click(1000, 530);
		Assert.True(Host.Drew("请先解锁赛道沙漠峡谷，才能解锁赛道森林小道。"));
		Host.Click(600, 490);
		// Confirming starts no purchase.
		Assert.False(Host.Printed("callPurchase"));
	}

	[Fact]
	public void BuyingWithoutNetworkSaysSo()
	{
		Host.Start();
		OpenTracks();
		Host.Click(680, 530);
		// The network is cut after the dialog opens, so the check is made on confirm.
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Click(600, 490);
		Assert.True(Host.Drew(Language.notNetwork));
		Assert.False(Host.Printed("callPurchase"));
	}
}
