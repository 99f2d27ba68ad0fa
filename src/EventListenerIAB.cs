/*
 * Handles purchase results that arrive as string messages. A cancel hides the info panel and
 * resumes the game, and a failure shows a notice. A success looks up the product, grants its
 * reward in both Config and GameDataSys storage, and saves with Flush. It then reports the order,
 * with a price and an item label, through the RecordBuyToHZ component on "Main Camera".
 */
using System;
using UnityEngine;

public class EventListenerIAB : MonoBehaviour
{
	void IABPurchaseCanceledEvent(String info)
	{
		GUIShowInfo.Hide();
		GUIMainPage.GameContinue();
	}
	
	void IABPurchaseFailedEvent(String info)
	{
		GUIShowInfo.Show(Language.buyFailed, true);
	}
	
	public void IABPurchaseSuccessEvent(String info)
	{
		if (string.IsNullOrEmpty(info))
		{
			GUIShowInfo.Show(Language.buyFailed, true);
			return;
		}
		// The payload is read as "order|transaction", and the order number doubles as the product
		// id.
		string[] strTemp = info.Split('|');
		string orderNumber = strTemp[0];
		string transactionId = strTemp[1];
		
		string productId = orderNumber;
		// In debug builds the product id comes from Config.currentBuyProductId instead.
		if (Debug.isDebugBuild)
		{
			productId = Config.currentBuyProductId;
		}

		ProductAttribute product = StaticConfig.GetProduct(productId);
		if (product == null)
		{
			Debug.Log("Unknown ProductId: " + productId);
			return;
		}
		switch (product.ProductClass)
		{
		case ProductClass.Moto:
			// Each moto owns one bit of the lock mask. Index & 0x1f keeps the shift within 0–31,
			// so Index 3 adds the value 8.
			Config.motoLockStatus |= 1 << (product.Index & 0x1f);
			GameDataSys.SetInt(GameDataKey.motoLockStatus.ToString(), Config.motoLockStatus);
			GUIShowInfo.Show(string.Format(Language.buyMotoScuess, product.Name), true);
			break;
		case ProductClass.Road:
		case ProductClass.RoadOne:
			Config.roadLockStatus |= 1 << (product.Index & 0x1f);
			GUIShowInfo.Show(string.Format(Language.buyRoadScuess, product.Name), true);
			GameDataSys.SetInt(GameDataKey.roadLockStatus.ToString(), Config.roadLockStatus);
			break;
		case ProductClass.RoadAll:
			// Sets a bit for every road index below StaticConfig.roadCount.
			for (int i = 0; i < StaticConfig.roadCount; i++)
			{
				Config.roadLockStatus |= 1 << (i & 0x1f);
			}
			GameDataSys.SetInt(GameDataKey.roadLockStatus.ToString(), Config.roadLockStatus);
			GUIShowInfo.Show(Language.buyAllRoadScuess, true);
			break;
		case ProductClass.Prop:
			int missileCount = StaticConfig.Prop[product.Index].MissileCount;
			int nitrogenCount = StaticConfig.Prop[product.Index].NitrogenCount;
			
			// Grants are added to the stored totals, which are the base, and Config is overwritten
			// with the result.
			int count = GameDataSys.GetInt(GameDataKey.missileCount.ToString(), 0);
			count += missileCount;
			Config.missileCount = count;
			GameDataSys.SetInt(GameDataKey.missileCount.ToString(), count);
			
			count = GameDataSys.GetInt(GameDataKey.nitrogenCount.ToString(), 0);
			count += nitrogenCount;
			Config.nitrogenCount = count;
			GameDataSys.SetInt(GameDataKey.nitrogenCount.ToString(), count);
			GUIShowInfo.Show(Language.buyScuess, true);
			break;
		default:
			break;
		}
		GUISelectRoad.UnlockedRoad();
		GameDataSys.Flush();
		
		string stringTemp = "";
		float price = 0;
		switch(product.ProductClass)
		{
			case ProductClass.Moto:
				stringTemp = "Moto_" + product.Index.ToString();
				price = StaticConfig.Moto[product.Index].Price;
				break;
			case ProductClass.Road:
			case ProductClass.RoadOne:
				stringTemp = "Road_" + product.Index.ToString();
				price = StaticConfig.Road[product.Index].Price;
				break;
			case ProductClass.RoadAll:
				stringTemp = "Road_88";
				price = StaticConfig.RoadAll.Price;
				break;
			case ProductClass.Prop:
				// Prop labels are one-based, so Index 0 is reported as "Props_1".
				stringTemp = "Props_" + (product.Index + 1 ).ToString();
				price = StaticConfig.Prop[product.Index].Price;
				break;
		}
		
		RecordBuyToHZ gameRecordBuy = GameObject.Find("Main Camera").GetComponent<RecordBuyToHZ>();
		
		gameRecordBuy.RecordOrderToHZ(transactionId, price.ToString(), stringTemp);
	}
}
