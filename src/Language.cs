/// <summary>
/// 界面文字，默认中文，SwitchToEnglish切换为英文
/// </summary>
public class Language
{
	/// <summary>
	/// All texts start in Chinese and are changed only by SwitchToEnglish.
	/// </summary>
	public static string buyAllRoadScuess = "成功解锁全部赛道！";
	public static string buyFailed = "购买失败！";
	/// <summary>
	/// {0}：摩托车名称
	/// </summary>
	public static string buyMotoScuess = "成功购买摩托车{0}！";
	/// <summary>
	/// {0}：道具包名称
	/// </summary>
	public static string buyPropScuess = "成功购买{0}！";
	/// <summary>
	/// {0}：赛道名称
	/// </summary>
	public static string buyRoadScuess = "成功解锁赛道{0}！";
	/// <summary>
	/// Shown for a purchase without a name to put into the text.
	/// </summary>
	public static string buyScuess = "购买成功！";
	public static string buyWating = "正在购买，请稍候……";
	public static string gotPrestiges = "奖励声望：";
	/// <summary>
	/// Shown when a purchase or other network action cannot reach the network.
	/// </summary>
	public static string notNetwork = "网络不可用，请检查网络设置！";
	/// <summary>
	/// 第一、二、三名的奖励，{0}：声望值
	/// </summary>
	public static string[] prizePrestiges = { "冠军：{0}", "亚军：{0}", "季军：{0}" };
	/// <summary>
	/// 赛道等级，下标为赛道的ClassIndex
	/// </summary>
	public static string[] roadClasses = { "新手赛", "竞速赛", "王者之战" };
	/// <summary>
	/// {0}：全部赛道的价格
	/// </summary>
	public static string unlockAllRoadCondition = "只需{0}即可解锁全部赛道！";
	/// <summary>
	/// {0}：赛道名称，{1}：价格
	/// </summary>
	public static string unlockRoadCondition = "只需{1}即可解锁赛道{0}！";
	/// <summary>
	/// {0}：前一条赛道名称，{1}：当前赛道名称
	/// </summary>
	public static string unlockRoadPrompt = "请先解锁赛道{0}，才能解锁赛道{1}。";
	/// <summary>
	/// Title and heading texts for the road unlock box.
	/// </summary>
	public static string unlockTitlePrompt = "提示";
	public static string unlockTitleRoad = "解锁赛道";

	/// <summary>
	/// Assigns every text in one call, and the two arrays are replaced with new ones, so a
	/// reference to an old array that was kept elsewhere still holds the Chinese texts. The format
	/// strings keep their argument numbers, so callers pass the same arguments in both languages:
	/// unlockRoadCondition always takes the name as {0} and the price as {1}, even though the
	/// Chinese text shows the price first.
	/// </summary>
	public static void SwitchToEnglish()
	{
		buyAllRoadScuess = "All tracks unlocked!";
		buyFailed = "Purchase failed!";
		buyMotoScuess = "You bought the motorbike {0}!";
		buyPropScuess = "You bought {0}!";
		buyRoadScuess = "Track {0} unlocked!";
		buyScuess = "Purchase successful!";
		buyWating = "Purchasing, please wait...";
		gotPrestiges = "Prestige rewards:";
		notNetwork = "No network. Please check your connection!";
		// Index 0 is first place, as in the Chinese array; both hold three entries.
		prizePrestiges = new string[] { "1st: {0}", "2nd: {0}", "3rd: {0}" };
		// Indexed by a road's ClassIndex, so there must be one entry for each class, three here.
		roadClasses = new string[] { "Rookie", "Speed", "Champions" };
		unlockAllRoadCondition = "Unlock all tracks for only {0}!";
		unlockRoadCondition = "Unlock track {0} for only {1}!";
		unlockRoadPrompt = "Unlock track {0} before track {1}.";
		unlockTitlePrompt = "Notice";
		unlockTitleRoad = "Unlock Track";
	}
}
