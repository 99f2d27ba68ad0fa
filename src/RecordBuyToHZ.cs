/*
 * Reports one paid order to a game server as an asynchronous GET. The order id, amount and key are
 * escaped into query parameters, the reply is never read, and only a failure is logged.
 */
using System;
using UnityEngine;
using System.Net;

/// <summary>
/// 把付费订单记录到游戏服务器
/// </summary>
public class RecordBuyToHZ : MonoBehaviour
{
	private static string uriString = "https://updates.example/record/buy";

	public void RecordOrderToHZ(string orderId, string amount, string key)
	{
		// Each call makes its own WebClient, so several reports can run at once without sharing
		// state.
		WebClient wc = new WebClient();
		wc.Encoding = System.Text.Encoding.UTF8;
		wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
		string query = string.Format("?orderId={0}&amount={1}&key={2}", Uri.EscapeDataString(orderId), Uri.EscapeDataString(amount), Uri.EscapeDataString(key));
		wc.DownloadStringAsync(new Uri(uriString + query));
	}

	private static void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
	{
		if (e.Error != null)
		{
			Debug.Log("RecordOrderToHZ Failed: " + e.Error.Message);
		}
	}
}
