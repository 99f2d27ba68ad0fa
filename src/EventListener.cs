/*
 * Receives in-app billing callbacks by method name and applies them to game state. Start restores
 * saved prices. Once IABInitFinishEvent reports "true", the next Update sends every known product
 * ID to the Android activity's querySkuDetails. The reply arrives in IABQueryFinishEvent, which
 * writes each formatted price onto its product and saves prices when enough entries came back.
 * PurchaseSuccessEvent looks up the bought product, unlocks or credits it in Config and
 * GameDataSys, flushes the save, and records the order through the main camera's RecordBuyToHZ
 * component, while the failure and cancel callbacks only update the info display.
 */
using UnityEngine;

public class EventListener : MonoBehaviour
{
	/// <summary>
	/// Set by IABInitFinishEvent and cleared by the first Update that sees it, so each successful
	/// init sends exactly one price query.
	/// </summary>
	private bool hasInited = false;
	void Start()
	{
		StaticConfig.LoadStoredPrices();
	}

	void Update ()
	{
		if (hasInited) 
		{
			hasInited = false;
			// Builds a pipe-separated ID list: Moto IDs, then Prop IDs, skipping empty ones, then
			// RoadOne and RoadAll, e.g. "m1|m2|p1|r1|rall" with no pipe after the last.
			string productIds = string.Empty;
			foreach (ProductAttribute product in StaticConfig.Moto)
			{
				if (!string.IsNullOrEmpty(product.ProductId)) 
				{
					productIds += product.ProductId + "|";
				}
			}
			foreach (ProductAttribute product in StaticConfig.Prop)
			{
				if (!string.IsNullOrEmpty(product.ProductId)) 
				{
					productIds += product.ProductId + "|";
				}
			}
			productIds += StaticConfig.RoadOne.ProductId + "|";
			productIds += StaticConfig.RoadAll.ProductId;

			// Calls querySkuDetails on the current Unity Android activity; the prices come back
			// later through IABQueryFinishEvent.
			AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
			obj.Call("querySkuDetails", productIds);
		}
	}

	public void IABInitFinishEvent(string sInfo) {
		hasInited = (sInfo == "true");
	}

	/// <summary>
	/// Parses replies of the form "id=price|id=price"; empty entries between pipes are dropped, and
	/// any exception while parsing is logged by the catch below and stops the remaining entries.
	/// </summary>
	public void IABQueryFinishEvent(string skusInfo) {
		if (string.IsNullOrEmpty(skusInfo)) return;
		
		try {
            string[] skuArray = skusInfo.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
    		foreach (string skuInfo in skuArray)
            {
				string[] skuPrice = skuInfo.Split('=');
				if (!string.IsNullOrEmpty(skuPrice[0]) && !string.IsNullOrEmpty(skuPrice[1]))
				{
                    // Unknown IDs are logged and skipped so the remaining entries still get their
                    // prices.
                    ProductAttribute product = StaticConfig.GetProduct(skuPrice[0]);
                    if (product == null)
                    {
                        Debug.Log("IABQueryFinishEvent: Unknown ProductId: " + skuPrice[0]);
                        continue;
                    }
                    product.FormattedPrice = skuPrice[1];
                }
            }

			// Prices are saved only when the reply has at least motoCount - 1 + propCount + 2
			// entries; with motoCount 5 and propCount 3 that is 4 + 3 + 2 = 9.
			if (skuArray.Length >= StaticConfig.motoCount - 1 + StaticConfig.propCount + 2)
			{
				StaticConfig.StorePrices();
			}
		} catch (System.Exception e) {
			Debug.LogError(e.ToString());
		}
	}

    /// <summary>
    /// Expects "productId|orderId"; an empty string counts as failure and shows the buy-failed
    /// message.
    /// </summary>
    public void PurchaseSuccessEvent(string info)
    {
        if (string.IsNullOrEmpty(info))
        {
            GUIShowInfo.Show(Language.buyFailed, true);
            return;
        }
        string[] itemAndOrder = info.Split('|');
        //第一个元素为支付的物品
        string productId = itemAndOrder[0];
        //第二个元素为订单号
        string orderId = itemAndOrder[1];
        // In debug builds the product ID from the reply is replaced by Config.currentBuyProductId.
        if(Debug.isDebugBuild)
        {
            productId = Config.currentBuyProductId;
        }
        ProductAttribute product = StaticConfig.GetProduct(productId);
        if (product == null)
        {
            Debug.Log("Unknown ProductId: " + productId);
            return;
        }
        //解锁对应的道具
        switch(product.ProductClass)
        {
            case ProductClass.Moto:
                // Each motorbike is one bit of the saved mask; Index 3 adds the value 8, and the &
                // 31 keeps the shift within an int, so Index 35 would also set bit 3.
                Config.motoLockStatus |= (1 << (product.Index & 31));
                GameDataSys.SetInt(GameDataKey.motoLockStatus.ToString(), Config.motoLockStatus);
                GUIShowInfo.Show(string.Format(Language.buyMotoScuess, product.Name), true);
                break;
			case ProductClass.Road:
			case ProductClass.RoadOne:
                Config.roadLockStatus |= (1 << (product.Index & 31));
                GUIShowInfo.Show(string.Format(Language.buyRoadScuess, product.Name), true);
                GameDataSys.SetInt(GameDataKey.roadLockStatus.ToString(), Config.roadLockStatus);
                break;
            case ProductClass.RoadAll:
                // Sets bits 0 to roadCount - 1; with roadCount 4 this ORs in 15.
                for (int i = 0; i < StaticConfig.roadCount; i++)
                {
                    Config.roadLockStatus |= (1 << (i & 31));
                }
                GameDataSys.SetInt(GameDataKey.roadLockStatus.ToString(), Config.roadLockStatus);
                GUIShowInfo.Show(Language.buyAllRoadScuess, true);
                break;
            case ProductClass.Prop:
                // Adds the pack's missiles and nitrogen to the stored totals (0 if none saved),
                // mirrors them into Config, then saves each.
                int missile = StaticConfig.Prop[product.Index].MissileCount;
                int nitrogen = StaticConfig.Prop[product.Index].NitrogenCount;
                int GamecountKey;
                GamecountKey = GameDataSys.GetInt(GameDataKey.missileCount.ToString(), 0);
                GamecountKey += missile;
                Config.missileCount = GamecountKey;
                GameDataSys.SetInt(GameDataKey.missileCount.ToString(), GamecountKey);

                GamecountKey = GameDataSys.GetInt(GameDataKey.nitrogenCount.ToString(), 0);
                GamecountKey += nitrogen;
                Config.nitrogenCount = GamecountKey;
                GameDataSys.SetInt(GameDataKey.nitrogenCount.ToString(), GamecountKey);

                GUIShowInfo.Show(string.Format(Language.buyPropScuess, product.Name), true);
                break;
            default:
                break;
        }
        // Runs after every product class, including unmatched ones, before the save is flushed.
        GUISelectRoad.UnlockedRoad();
        GameDataSys.Flush();
        //购买成功，数据统计
        string GameBuyKey = string.Empty;
        string GameAmount = "0";
        switch (product.ProductClass)
        {
            case ProductClass.Moto:
                GameBuyKey = "Moto_" + product.Index.ToString();
                GameAmount = StaticConfig.Moto[product.Index].Price.ToString();
                break;
            case ProductClass.Road:
            case ProductClass.RoadOne:
                GameBuyKey = "Road_" + product.Index.ToString();
                GameAmount = StaticConfig.Road[product.Index].Price.ToString();
                break;
            case ProductClass.RoadAll:
                GameBuyKey = "Road_88";
                GameAmount = StaticConfig.RoadAll.Price.ToString();
                break;
            case ProductClass.Prop:
			GameBuyKey = "Props_" + (product.Index+1).ToString();
			GameAmount = StaticConfig.Prop[product.Index].Price.ToString();
                break;
            default:
                break;
        }
        //统计购买记录
        RecordBuyToHZ cRecordBuyToHZ = Camera.main.GetComponent<RecordBuyToHZ>();
        cRecordBuyToHZ.RecordOrderToHZ(orderId, GameAmount, GameBuyKey);
    }

    public void PurchaseFailedEvent(string info)
    {
        // A non-empty reason from the store is shown as is, otherwise the generic failure text.
        if (!string.IsNullOrEmpty(info))
        {
            GUIShowInfo.Show(info, true);
        }
        else
        {
            GUIShowInfo.Show(Language.buyFailed, true);
        }
    }

    public void PurchaseCanceledEvent(string info)
    {
        // Cancel hides the message and resumes the game through GUIMainPage.
        GUIShowInfo.Hide();
        GUIMainPage.GameContinue();
    }
}
