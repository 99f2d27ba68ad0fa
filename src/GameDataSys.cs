/*
 * Wraps PlayerPrefs for saved game data; bools are kept as the ints 1 and 0, and nothing reaches
 * the disk until Flush.
 */
using UnityEngine;

/// <summary>
/// 存档数据，按GameDataKey的名字读写，保存在PlayerPrefs中
/// </summary>
public class GameDataSys
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// 从未保存过的key返回null
	/// </summary>
	public static string GetString(string key)
	{
		// Checking HasKey first lets a caller tell a key never saved, which gives null, from one
		// saved as an empty string.
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, string.Empty) : null;
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		// Only a stored 1 reads as true, so a stored 2 reads as false, while a missing key gives
		// the default.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	/// <summary>
	/// 写入磁盘，重启后数据仍在
	/// </summary>
	public static void Flush()
	{
		PlayerPrefs.Save();
	}
}
