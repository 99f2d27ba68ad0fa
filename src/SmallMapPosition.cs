using UnityEngine;

/// <summary>
/// 小地图
/// </summary>
public class SmallMapPosition : MonoBehaviour
{
	/// <summary>
	/// 赛道最高路标点的高度
	/// </summary>
	public static float highestPointY;
}
