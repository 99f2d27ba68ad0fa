/*
 * Draws one full-screen modal overlay: either an info message with an optional OK button, or a
 * rate-us dialog. Other code drives it through static flags: Show and Hide for the message,
 * determineShowRateUs to request a timed rate-us check, and isShowRateUsByHomeBtn to force the
 * dialog. Update turns these requests into visibility, and OnGUI draws only one window per frame,
 * with the info message taking priority. Rating the game once, while a network is reachable,
 * grants missiles and nitrogen a single time.
 */
using UnityEngine;
using System;

public class GUIShowInfo : MonoBehaviour
{
	public Texture2D bg;
	public Font font;
	public Texture2D bgRate;
	public GUIStyle btnOKStyle;
	public GUIStyle btnCancelRateStyle;
	public GUIStyle btnOkRateStyle;
	private Texture2D rate_display;
	
	private GUIStyle tipStyle;
	private Rect bgRect;
	private Rect btnOkRect;
	private Rect tipRect;
	private Rect rate_displayRect;
	private Rect btnCancelRateRect;
	private Rect btnOkRateRect;

	private static bool isShowInfo=false;
	private static bool isShowOKBtn=false;
	private static string info=string.Empty;
	
	public static bool determineShowRateUs=false;
	public static bool isShowRateUs=false;
	public static bool isShowRateUsByHomeBtn=false;
	
	// Use this for initialization
	void Start ()
	{
		rate_display=Resources.Load(Config.texturesPath+"/RateUs/rating_bg3") as Texture2D;
		bgRect=new Rect(0,0,Screen.width,Screen.height);
		tipRect = new Rect(370*GUIConfig.scalingX,260*GUIConfig.scalingY,590*GUIConfig.scalingX,164*GUIConfig.scalingY);
		btnOkRect = new Rect((Screen.width-btnOKStyle.normal.background.width*GUIConfig.scalingX)*0.5f, 455*GUIConfig.scalingY, btnOKStyle.normal.background.width*GUIConfig.scalingX,btnOKStyle.normal.background.height*GUIConfig.scalingY);
		rate_displayRect = new Rect((Screen.width-rate_display.width*GUIConfig.scalingX)/2f,80*GUIConfig.scalingY,rate_display.width*GUIConfig.scalingX,rate_display.height*GUIConfig.scalingY);
		btnCancelRateRect = new Rect(Screen.width * 0.2f, Screen.height * 0.75f, btnCancelRateStyle.normal.background.width*GUIConfig.scalingX, btnCancelRateStyle.normal.background.height*GUIConfig.scalingX);
		btnOkRateRect = new Rect(Screen.width * 0.6f, Screen.height * 0.75f, btnOkRateStyle.normal.background.width*GUIConfig.scalingX, btnOkRateStyle.normal.background.height*GUIConfig.scalingX);
		tipStyle=new GUIStyle();
		tipStyle.font=font;
		tipStyle.fontSize=(int)(38*GUIConfig.scalingX);
		tipStyle.normal.textColor=Color.white;
		tipStyle.fontStyle=FontStyle.Bold;
		tipStyle.wordWrap=true;
	}

	public static void Show(string text,bool showOKBtn)
	{
		info=text;
		isShowInfo=true;
		isShowOKBtn=showOKBtn;
	}
	public static void Hide()
	{
		isShowInfo=false;
		isShowOKBtn=false;
		isShowRateUs=false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Home))
		{
			// Escape or Home closes the overlay only while the OK button is shown, so a message
			// shown without OK can't be dismissed this way.
			if ((isShowInfo||isShowRateUs)&&isShowOKBtn)
			{
				Hide();
				return;
			}
		}
		
		if(isShowRateUsByHomeBtn)
		{
			// A forced showing also resets the 24-hour timer used by the timed check below.
			GameDataSys.SetString(GameDataKey.lastTimeShowRateUs.ToString(),DateTime.Now.ToString());
			GameDataSys.Flush();
			isShowRateUsByHomeBtn=false;
			isShowRateUs=true;
		}
		
		if(determineShowRateUs)
		{
			determineShowRateUs=false;
			DateTime now=DateTime.Now;
			// When no time was ever stored, the default is DateTime.MinValue, so the interval is
			// huge and the first check passes the 24-hour gate.
			DateTime last=DateTime.Parse(GameDataSys.GetString(GameDataKey.lastTimeShowRateUs.ToString(),DateTime.MinValue.ToString()));
			TimeSpan interval=now-last;
			if(interval.TotalHours>=24)
			{
				// The first threshold defaults to 5 plays.
				int nextPlayCount=GameDataSys.GetInt(GameDataKey.nextPlayCountShowRateUs.ToString(),5);
				int playCount=GameDataSys.GetInt(GameDataKey.playCount.ToString(),0);
				if(playCount>=nextPlayCount)
				{
					// Moves the threshold to the first value of the form 5k+4 above the current
					// play count; for example 7 plays gives 9, and 9 plays gives 14.
					for(int i=4;i<100000;i+=5)
					{
						if(i>playCount)
						{
							nextPlayCount=i;
							break;
						}
					}
					GameDataSys.SetInt(GameDataKey.nextPlayCountShowRateUs.ToString(),nextPlayCount);
					
					GameDataSys.SetString(GameDataKey.lastTimeShowRateUs.ToString(),DateTime.Now.ToString());
					GameDataSys.Flush();
					
					isShowRateUs=true;
				}
			}
		}
	}
	
	void OnGUI ()
	{
		if (isShowInfo)
		{
			// Both windows share id 0, and because of the else-if the rate-us dialog waits while
			// an info message is up.
			GUI.ModalWindow(0,bgRect,WindowFunction,GUIContent.none);
		}
		else if(isShowRateUs)
		{
			GUI.ModalWindow(0,bgRect,WindowFunctionRate,GUIContent.none);
		}
	}
	
	void WindowFunction (int id)
	{
		GUI.DrawTexture(bgRect,bg);
		GUI.Label(tipRect,info,tipStyle);
		if(isShowOKBtn)
		{
			if(GUI.Button(btnOkRect,string.Empty,btnOKStyle))
			{
				isShowInfo=false;
				isShowOKBtn=false;
				info=string.Empty;
				// Pressing OK also resumes the game through GUIMainPage.GameContinue.
				GUIMainPage.GameContinue();
			}
		}
	}
	
	void WindowFunctionRate (int id)
	{
		GUI.DrawTexture(bgRect,bgRate);
		GUI.DrawTexture(rate_displayRect,rate_display);
		if (GUI.Button(btnCancelRateRect, string.Empty, btnCancelRateStyle))
		{
			isShowRateUs=false;
		}
		if (GUI.Button(btnOkRateRect, string.Empty, btnOkRateStyle))
		{
			isShowRateUs=false;
			if(Application.internetReachability!=NetworkReachability.NotReachable)
			{
				Application.OpenURL (Config.androidRateUrl);
				// The gift flag makes the reward one-time; each count is read from storage, raised
				// by rateUsGiveCount (for example 3 plus 5 gives 8), mirrored into Config and
				// saved.
				if(!GameDataSys.GetBool(GameDataKey.isHaveGiveRateUsGift.ToString(),false))
				{
					int count=GameDataSys.GetInt(GameDataKey.missileCount.ToString(),0);
					count+=Config.rateUsGiveCount;
					Config.missileCount=count;
					GameDataSys.SetInt(GameDataKey.missileCount.ToString(),count);
					
					count=GameDataSys.GetInt(GameDataKey.nitrogenCount.ToString(),0);
					count+=Config.rateUsGiveCount;
					Config.nitrogenCount=count;
					GameDataSys.SetInt(GameDataKey.nitrogenCount.ToString(),count);
					GameDataSys.SetBool(GameDataKey.isHaveGiveRateUsGift.ToString(),true);
					GameDataSys.Flush();
				}
			}
			else
			{
				// With no network the dialog still closes, and an info message with an OK button
				// replaces it.
				Show(Language.notNetwork,true);
			}
		}
	}
}
