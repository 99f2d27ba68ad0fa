/*
 * Checks a remote XML feed at most once per calendar day for a newer build and exposes the result
 * through public static fields. Start decides whether to fetch, GetVersion starts an asynchronous
 * download, and the completion handler records the check time before handing the text to
 * CheckVersion, which fills title, link, desc and version and sets hasNewVersion when the remote
 * version is greater than the local one.
 */
using System;
using UnityEngine;
using System.Net;
using System.Text;
using System.Xml.Linq;

public class CheckForUpdates : MonoBehaviour
{
    public static string title=string.Empty;
    public static string link=string.Empty;
    public static string desc=string.Empty;
    public static string version=string.Empty;
	public static bool hasNewVersion=false;
	private static string uriString="https://updates.example/update/moto_gp_update.xml";
	private static string nodePathName="google_iab";

	void Start()
	{
		Config.lastShowUpdatesTime=GameDataSys.GetString(GameDataKey.lastShowUpdatesTime.ToString(),string.Empty);
		// Only the day-of-year numbers are compared, so a stored 10 March and a current 11 March
		// (69 against 70) trigger a fetch; an empty stored value always does.
		if(string.IsNullOrEmpty(Config.lastShowUpdatesTime) || DateTime.Now.DayOfYear!=DateTime.Parse(Config.lastShowUpdatesTime).DayOfYear)
		{
    		GetVersion();
		}
	}

    /// <summary>
    /// 获取版本信息
    /// </summary>
    private static void GetVersion()
    {
		WebClient wc = new WebClient();
		wc.Encoding = System.Text.Encoding.UTF8;
		wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
		wc.DownloadStringAsync(new System.Uri(uriString));
    }

	private static void wc_DownloadStringCompleted(object sender,DownloadStringCompletedEventArgs e)
	{
		if(e.Error!=null)
		{
			Debug.Log("GetVersion Failed: "+e.Error.Message);
			return;
		}
		// The check time is saved only after a download without error, so a failed request is
		// retried the next time Start runs.
		GameDataSys.SetString(GameDataKey.lastShowUpdatesTime.ToString(),DateTime.Now.ToString());
		GameDataSys.Flush();
		if(e.Result.Length>0)
		{
			string result=e.Result;
			// Drops a single leading character whose code is 0 or 239 or more; any other first
			// character is left in place.
			if(result[0]>=239 || result[0]==0)
			{
				result=result.Substring(1);
			}
			CheckVersion(result);
		}
	}
	

    /// <summary>
    /// 检查版本
    /// </summary>
    /// <param name="xmlText">返回的xml数据</param>
    private static void CheckVersion(string xmlText)
    {
        // A missing node returns quietly, while a missing attribute or a malformed version string
        // throws and is only logged here.
        try
        {
            XDocument doc = XDocument.Parse(xmlText);
            XElement includeNode = doc.Root.Element(XName.Get(nodePathName));
            if (includeNode == null)
            {
                return;
            }
            version = includeNode.Attribute(XName.Get("version")).Value;
			Version newVersionNum=new Version(version);
			// The first character of appVersion is removed before parsing; for example "v1.2.0"
			// becomes "1.2.0".
			string localVersion=Config.appVersion.Substring(1);
			Version localVersionNum=new Version(localVersion);
			// Version compares numerically by component, so 1.10 counts as newer than 1.9.
			if(newVersionNum>localVersionNum)
			{
                Debug.Log("New version: "+version);
                link = includeNode.Attribute(XName.Get("link")).Value;
                // The Chinese text comes from title and desc, and every other language uses
                // title_en and desc_en; a literal backslash-n in the feed becomes a real line
                // break.
                if(Config.isChineseLanguage)
				{
	                title = includeNode.Attribute(XName.Get("title")).Value;
	                desc = includeNode.Attribute(XName.Get("desc")).Value.Replace("\\n","\n");
				}
				else
				{
	                title = includeNode.Attribute(XName.Get("title_en")).Value;
	                desc = includeNode.Attribute(XName.Get("desc_en")).Value.Replace("\\n","\n");
				}
				hasNewVersion=true;
			}
        }
        catch (Exception e)
        {
			Debug.Log("CheckVersion Failed: "+e.Message);
        }
    }
}
