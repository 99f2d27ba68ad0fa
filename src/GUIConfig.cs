/*
 * Holds the ratio of the real screen to the 1280x800 layout, so a 1920x1200 screen gives 1.5 on
 * both axes; the ratios stay 1 until GetGUIConfig runs.
 */
using UnityEngine;

/// <summary>
/// 界面坐标按1280x800编写，按实际屏幕大小缩放
/// </summary>
public class GUIConfig
{
	public const float layoutWidth = 1280f;
	public const float layoutHeight = 800f;
	public static float scalingX = 1f;
	public static float scalingY = 1f;

	public static void GetGUIConfig()
	{
		scalingX = Screen.width / layoutWidth;
		scalingY = Screen.height / layoutHeight;
	}
}
