/*
 * Holds race-screen state in static fields that any script can read. Each frame, once MotoAI
 * reports the game over, it hides this screen and activates GUIGameOver under Screen.
 */
using UnityEngine;

/// <summary>
/// 比赛界面
/// </summary>
public class GUIMainPage : MonoBehaviour
{
	/// <summary>
	/// 玩家碰到道具箱时设置，propPosition为道具箱的屏幕位置
	/// </summary>
	public static bool pickedUpProp = false;
	public static Vector2 propPosition;

	/// <summary>
	/// 暂停的游戏继续
	/// </summary>
	public static void GameContinue()
	{
		Time.timeScale = 1f;
	}

	void Update()
	{
		// 比赛结束，显示结束界面
		if (MotoAI.IsGameOver)
		{
			gameObject.SetActive(false);
			GameObject.Find("Screen").transform.FindChild("GUIGameOver").gameObject.SetActive(true);
		}
	}
}
