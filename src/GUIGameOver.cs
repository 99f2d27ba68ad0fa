/*
 * Keeps a static flag true while the game-over screen is enabled. Each enabling adds one to the
 * saved play count, saves it at once and asks GUIShowInfo to decide on showing the rate prompt.
 */
using UnityEngine;

/// <summary>
/// 比赛结束界面
/// </summary>
public class GUIGameOver : MonoBehaviour
{
	/// <summary>
	/// 结束界面显示时为true
	/// </summary>
	public static bool isEnabled = false;

	public static void StaticInit()
	{
		// Resets the flag when a new scene starts, as OnDisable may not have run.
		isEnabled = false;
	}

	void OnEnable()
	{
		isEnabled = true;
		// 每跑完一场计一次，再判断是否请玩家评价
		GameDataSys.SetInt(GameDataKey.playCount.ToString(), GameDataSys.GetInt(GameDataKey.playCount.ToString(), 0) + 1);
		GameDataSys.Flush();
		GUIShowInfo.determineShowRateUs = true;
	}

	void OnDisable()
	{
		isEnabled = false;
	}
}
