/*
 * Tests the store flow through the event listener. It covers product queries and the prices they
 * return, and purchase success for each product class with its unlocks, saved state and the order
 * sent to the record server. Failure and cancel messages and product lookup by id are tested as
 * well. Store answers are sent as messages to the EventListener object, mostly queued and followed
 * by frames.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Ids in the order the store is queried; Prices indexes into this list, so the expected prices
	/// below depend on the order.
	/// </summary>
	const string Ids = "moto_02|moto_03|moto_04|moto_05|moto_06|prop_01|prop_02|prop_03|prop_04|prop_05|prop_06|road_one|road_all";

	static void Send(string method, string info)
	{
		// The message is queued rather than sent at once, so two frames run for it to arrive and
		// be drawn.
		Engine.SendMessageLater("EventListener", method, info);
		Host.Frames(2);
	}

	static string Prices(int count)
	{
		string[] ids = Ids.Split('|');
		string prices = string.Empty;
		// Each id gets the price EUR plus its position, so Prices(3) gives
		// moto_02=EUR0|moto_03=EUR1|moto_04=EUR2|.
		for (int i = 0; i < count; i++) prices += ids[i] + "=EUR" + i + "|";
		return prices;
	}

	[Fact]
	public void InitQueriesEveryProductAndTheStoresPricesAreKeptForTheNextStart()
	{
		string data = Host.Start();
		Send("IABInitFinishEvent", "true");
		Assert.True(Host.Printed("activity.querySkuDetails(" + Ids + ")"));
		Send("IABQueryFinishEvent", Prices(13));
		// moto_02 is Moto[1] and comes first in the list, hence EUR0; Road[5] shows road_one's
		// EUR11, so single tracks share that price.
		Assert.Equal("EUR0", StaticConfig.Moto[1].FormattedPrice);
		Assert.Equal("EUR11", StaticConfig.Road[5].FormattedPrice);

		// After a restart the full answer has been saved: prop_01, at position 5, reads EUR5.
		Host.Start(data);
		Assert.Equal("EUR5", StaticConfig.Prop[0].FormattedPrice);
		Assert.Equal("EUR11", StaticConfig.RoadOne.FormattedPrice);
		Assert.Equal("EUR12", StaticConfig.RoadAll.FormattedPrice);
	}

	[Fact]
	public void PricesOfAnIncompleteAnswerAreShownButNotKept()
	{
		string data = Host.Start();
		// Twelve prices leave out road_all.
		Send("IABQueryFinishEvent", Prices(12));
		Assert.Equal("EUR0", StaticConfig.Moto[1].FormattedPrice);
		Host.Start(data);
		// The incomplete answer is not saved, so after the restart the config's price shows again.
		Assert.Equal("$0.99", StaticConfig.Moto[1].FormattedPrice);
	}

	[Fact]
	public void APurchaseSuccessUnlocksSavesShowsAndRecordsTheOrder()
	{
		string data = Host.Start();
		string order = "order-" + System.Guid.NewGuid().ToString("N");
		GameObject.Find("EventListener").SendMessage("PurchaseSuccessEvent", "road_all|" + order);
		Host.Frames(1);
		// The twelve low bits are set, as many as there are tracks.
		Assert.Equal(0xfff, Config.roadLockStatus);
		Assert.True(Host.Drew("成功解锁全部赛道！"));
		// The record server is polled until it lists the order with its amount and key.
		Host.Until(() => Host.ServerOrders().Contains("{\"orderId\": \"" + order + "\", \"amount\": \"4.99\", \"key\": \"Road_88\"}"));
		Engine.Reset(data);
		Assert.Equal(0xfff, GameDataSys.GetInt("roadLockStatus", 0));
	}

	[Fact]
	public void EachProductClassIsGrantedAsBought()
	{
		Host.Start();
		GameObject listener = GameObject.Find("EventListener");
		listener.SendMessage("PurchaseSuccessEvent", "prop_02|o1");
		// Prop pack 2 adds three missiles and three nitrogen to the starting three, before any
		// frame runs.
		Assert.Equal(6, Config.missileCount);
		Assert.Equal(6, Config.nitrogenCount);
		Host.Frames(1);
		Assert.True(Host.Drew("成功购买道具包2！"));
		listener.SendMessage("PurchaseSuccessEvent", "moto_03|o2");
		// moto_03 is Moto[2], so the bit 1 << 2 = 4 joins the first bike's bit.
		Assert.Equal(1 | 4, Config.motoLockStatus);
		// road_one unlocks the track held in currentRoadProductId, so 3 gives 1 << 3 = 8.
		Config.currentRoadProductId = 3;
		listener.SendMessage("PurchaseSuccessEvent", "road_one|o3");
		Assert.Equal(1 | 8, Config.roadLockStatus);
		Host.Frames(1);
		Assert.True(Host.Drew("成功解锁赛道雪山隘口！"));
		// An unknown id changes nothing.
		listener.SendMessage("PurchaseSuccessEvent", "unknown|o4");
		Assert.Equal(1 | 8, Config.roadLockStatus);
	}

	[Fact]
	public void FailureAndCancelMessages()
	{
		Host.Start();
		Send("PurchaseFailedEvent", "Card declined");
		Assert.True(Host.Drew("Card declined"));
		Time.timeScale = 0f;
		// Cancel closes the window and resumes time.
		Send("PurchaseCanceledEvent", "");
		Assert.False(Host.Drew("window"));
		Assert.Equal(1f, Time.timeScale);
		Send("IABPurchaseFailedEvent", "");
		Assert.True(Host.Drew("购买失败！"));
	}

	[Fact]
	public void TheOtherStoresSuccessEventGrantsAndRecordsToo()
	{
		Host.Start();
		string order = "iab-" + System.Guid.NewGuid().ToString("N");
		GameObject.Find("EventListener").SendMessage("IABPurchaseSuccessEvent", "prop_01|" + order);
		// prop_01 adds one missile to the three from the first gift.
		Assert.Equal(4, Config.missileCount);
		Host.Until(() => Host.ServerOrders().Contains("\"" + order + "\", \"amount\": \"0.99\", \"key\": \"Props_1\""));
	}

	[Fact]
	public void ProductsAreFoundByIdAndPayCode()
	{
		Host.Start();
		Assert.Same(StaticConfig.Moto[1], StaticConfig.GetProduct("moto_02"));
		Assert.Same(StaticConfig.RoadOne, StaticConfig.GetProduct("road_one"));
		Assert.Null(StaticConfig.GetProduct("nothing"));
		string type = null;
		int index = -1;
		Assert.True(StaticConfig.GetTypeAndIndex("prop_03", ref type, ref index));
		// prop_03 maps to type prop and zero-based index 2.
		Assert.Equal(("prop", 2), (type, index));
		Assert.True(StaticConfig.GetTypeAndIndex("road_all", ref type, ref index));
		// road_all reports type road and index 88, which matches the Road_88 key in its recorded
		// order.
		Assert.Equal(("road", 88), (type, index));
		Assert.False(StaticConfig.GetTypeAndIndex("nothing", ref type, ref index));
	}
}
