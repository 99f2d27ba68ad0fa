/// <summary>
/// 游戏设置与状态
/// </summary>
public class Config
{
	/// <summary>
	/// 版本号，第一个字符是前缀"v"
	/// </summary>
	public static string appVersion = "v1.0.0";
	public static string texturesPath = "Textures";
	/// <summary>
	/// StaticConfig.ReadConfig reads this once, to pick Chinese or English names, so it must be set
	/// before that first call.
	/// </summary>
	public static bool isChineseLanguage = true;
	public static bool isPlaySound = true;
	public static bool isNetMode = false;
	public static bool isNetOK = false;
	public static int selectedMoto = 0;
	public static int selectedRoad = 0;
	/// <summary>
	/// 第i位为1表示第i辆摩托车已解锁
	/// </summary>
	public static int motoLockStatus = 1;
	/// <summary>
	/// 第i位为1表示第i条赛道已解锁
	/// </summary>
	public static int roadLockStatus = 1;
	public static int empiricalValue = 0;
	public static int missileCount = 0;
	public static int nitrogenCount = 0;
	public static string lastShowUpdatesTime = string.Empty;
	public static string currentBuyProductId = string.Empty;
	/// <summary>
	/// This is the road index that RoadOneAttribute reads for its name and price, and that
	/// GetTypeAndIndex reports for a road purchase.
	/// </summary>
	public static int currentRoadProductId = 0;
	public static string iabTestProductID = "android.test.purchased";
	public static string androidRateUrl = "market://details?id=com.example.motoracing";
	/// <summary>
	/// 评价后赠送的导弹和氮气数量
	/// </summary>
	public static int rateUsGiveCount = 3;
	public static bool showAdWhileIdle = true;

	/// <summary>
	/// 读取存档，新玩家解锁第一辆摩托车和第一条赛道，声音打开
	/// </summary>
	public static void LoadConfig()
	{
		// Each read falls back to the same value as its field initializer, so a new save starts
		// with sound on and bit 0 set in both lock masks.
		isPlaySound = GameDataSys.GetBool(GameDataKey.isPlaySound.ToString(), true);
		selectedMoto = GameDataSys.GetInt(GameDataKey.selectedMoto.ToString(), 0);
		selectedRoad = GameDataSys.GetInt(GameDataKey.selectedRoad.ToString(), 0);
		// A mask of 5 (binary 101) marks bikes 0 and 2 as unlocked.
		motoLockStatus = GameDataSys.GetInt(GameDataKey.motoLockStatus.ToString(), 1);
		roadLockStatus = GameDataSys.GetInt(GameDataKey.roadLockStatus.ToString(), 1);
		empiricalValue = GameDataSys.GetInt(GameDataKey.empiricalValue.ToString(), 0);
		missileCount = GameDataSys.GetInt(GameDataKey.missileCount.ToString(), 0);
		// Only these eight fields are restored here; the other fields keep their initial values.
		nitrogenCount = GameDataSys.GetInt(GameDataKey.nitrogenCount.ToString(), 0);
	}
}
