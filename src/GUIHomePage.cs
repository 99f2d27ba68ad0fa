/*
 * Runs the game's home screen in Unity's immediate-mode GUI. Awake loads settings and textures,
 * works out every on-screen rect from the GUIConfig scaling factors, seeds starting item counts on
 * first play and registers a callback that delivers the promoted images. Update drives the quit
 * sequence, which waits on AdMob.adStatus before quitting. It also handles Escape and F12, raises
 * the update notice once and animates the start button's pulse. OnGUI draws the page and either a
 * modal window (update notice or quit box) or the pulsing start button. The flags showQuitBox,
 * showUpdates and doQuit are set by the window functions and OnGUI and are read back by Update.
 */
using UnityEngine;
using System;

public class GUIHomePage : MonoBehaviour
{
    public Texture homepage_bg;
    public Texture btnGoBG;
    public Texture updates_bg;
    public GUIStyle btnGoStyle;
    public GUIStyle updates_ok;
    public GUIStyle updates_cancel;
    public GUIStyle homepage_btn_sound_on;
    public GUIStyle homepage_btn_sound_off;
    public Font font;
    /// <summary>
    /// Unlike the public textures and styles, which come from the inspector, these two textures are
    /// loaded from Resources in Awake.
    /// </summary>
    Texture homepage_logo;
    Texture bg_quit;
    Rect homepage_bgRect;
    Rect homepage_logoRect;
    Rect homepage_btn_danjiRect;
    Rect homepage_btn_lianwangRect;
    Rect homepage_btn_soundRect;

    Rect btnStartRect;
    Rect btnStartBGRect;
    Rect exit_bgRect;
    Rect exit_bgClientRect;
    Rect exit_btn_exitRect;
    Rect exit_btn_tryRect;
    Rect exit_btn_cancelRect;
    Rect versionRect;
    Rect btnRateUsRect;
    Rect updatesTitleRect;
    Rect updatesDescRect;
    Rect updatesOKRect;
    Rect updatesCancelRect;
    public Texture2D recommendCorner;
    public Texture2D recommendQuit;


    GUIStyle exit_button_exit = new GUIStyle();
    GUIStyle exit_button_try = new GUIStyle();
    GUIStyle exit_btn_cancel = new GUIStyle();
    GUIStyle btnRateUsStyle = new GUIStyle();
    GUIStyle quitTitleStyle = new GUIStyle();
    GUIStyle quitBodyStyle = new GUIStyle();
    GUIStyle versionStyle = new GUIStyle();
    GUIStyle updatesTitleStyle = new GUIStyle();

    bool showQuitBox = false; //是否显示确认退出框
    bool doQuit = false; //开始执行退出

    bool isQuiting = false; //是否正在退出
    bool showUpdates = false;
    bool hasShowedUpdates = false;

    /// <summary>
    /// Pulse scale of the start button, kept between 1 and 1.2. Offset is its change per second,
    /// and its sign gives the direction.
    /// </summary>
    float scaleOffset = 1.0f;
    float Offset = 1.0f;
    /// <summary>
    /// Centre of the start button, computed once in Awake and used as the pivot for the pulse
    /// scaling.
    /// </summary>
    Vector2 pivotPoint;
    /// <summary>
    /// Counts how many times the pulse returns to 1. The count declared inside Awake is a separate
    /// local and does not touch this field.
    /// </summary>
    int count;
    /// <summary>
    /// Zero means the pulse is not paused; otherwise it holds the Time.time at which the pause
    /// began.
    /// </summary>
    float pauseTime;

    /// <summary>
    /// Set once the quit interstitial has been shown. From then on Update waits for adStatus 3
    /// before quitting.
    /// </summary>
    bool dispalyQuitAd = false;
    bool hasRequestedInterstital = false; //是否已请求插页
    bool displayInterstital = false; //显示插页

    /// <summary>
    /// A zero width marks a rect as not yet sized. OnGUI and WindowFunctionQuit size it from the
    /// image on the next draw.
    /// </summary>
    Rect rectImageCorner = new Rect(0, 0, 0, 0);
    Rect rectImageRecommend = new Rect(0, 0, 0, 0);

    void Awake()
    {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!Config.isChineseLanguage)
            Language.SwitchToEnglish();

        // These run before any of the sizing below, which reads GUIConfig scaling and Config
        // paths.
        StaticConfig.ReadConfig();
        GUIConfig.GetGUIConfig();
        Config.LoadConfig();

        // Debug builds turn on the Android activity's debug mode through JNI, which is there only
        // on Android.
        if (Debug.isDebugBuild && Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("setDebug", new object[] { true });
        }

        homepage_logo = Resources.Load(Config.texturesPath + "/homepage/homepage_logo") as Texture2D;

        bg_quit = Resources.Load(Config.texturesPath + "/exit/bg_quit") as Texture2D;
        exit_btn_cancel.normal.background = Resources.Load(Config.texturesPath + "/exit/button_cancel") as Texture2D;
        exit_btn_cancel.active.background = Resources.Load(Config.texturesPath + "/exit/button_cancel_on") as Texture2D;
        exit_button_exit.normal.background = Resources.Load(Config.texturesPath + "/exit/button_exit") as Texture2D;
        exit_button_exit.active.background = Resources.Load(Config.texturesPath + "/exit/button_exit_on") as Texture2D;
        exit_button_try.normal.background = Resources.Load(Config.texturesPath + "/exit/button_try") as Texture2D;
        exit_button_try.active.background = Resources.Load(Config.texturesPath + "/exit/button_try_on") as Texture2D;
        btnRateUsStyle.normal.background = Resources.Load(Config.texturesPath + "/homepage/homepage_btn_rating_normal") as Texture2D;
        btnRateUsStyle.active.background = Resources.Load(Config.texturesPath + "/homepage/homepage_btn_rating_selected") as Texture2D;

        quitTitleStyle.font = font;
        // Font sizes scale with the screen factor; for example, scalingX 1.5 gives a title size of
        // 60.
        quitTitleStyle.fontSize = (int)(40f * GUIConfig.scalingX);
        quitTitleStyle.normal.textColor = Color.white;
        quitTitleStyle.alignment = TextAnchor.MiddleCenter;

        quitBodyStyle.font = font;
        quitBodyStyle.fontSize = (int)(35f * GUIConfig.scalingX);
        quitBodyStyle.normal.textColor = Color.white;

        versionStyle.font = font;
        versionStyle.fontSize = (int)(28f * GUIConfig.scalingY);
        versionStyle.normal.textColor = Color.white;
        versionStyle.alignment = TextAnchor.LowerRight;

        updatesTitleStyle.font = font;
        updatesTitleStyle.fontSize = (int)(46f * GUIConfig.scalingX);
        updatesTitleStyle.normal.textColor = Color.white;
        updatesTitleStyle.alignment = TextAnchor.MiddleCenter;

        homepage_bgRect = new Rect(0, 0, Screen.width, Screen.height);
        homepage_logoRect = new Rect(0f, (10f * GUIConfig.scalingY), homepage_logo.width * GUIConfig.scalingX, homepage_logo.height * GUIConfig.scalingY);

        // Only x uses scalingX, while width and height both use scalingY, so the buttons keep
        // their aspect ratio. These lines read the inspector styles' normal backgrounds.
        homepage_btn_soundRect = new Rect(20f * GUIConfig.scalingX, 698f * GUIConfig.scalingY, homepage_btn_sound_on.normal.background.width * GUIConfig.scalingY, homepage_btn_sound_on.normal.background.height * GUIConfig.scalingY);
        btnRateUsRect = new Rect(200f * GUIConfig.scalingX, 698f * GUIConfig.scalingY, btnRateUsStyle.normal.background.width * GUIConfig.scalingY, btnRateUsStyle.normal.background.height * GUIConfig.scalingY);

        // The start button's left edge sits at 80% of the screen width, and its top sits 1.5
        // button-heights above the bottom. With a screen height of 720 and a scaled height of 100,
        // y is 570 and the bottom edge is at 670.
        btnStartBGRect = new Rect(Screen.width * 0.8f, Screen.height - btnGoBG.height * GUIConfig.scalingX * 1.5f, btnGoBG.width * GUIConfig.scalingX, btnGoBG.height * GUIConfig.scalingX);

        // Rect is a struct, so this is an independent copy. The clickable start button uses the
        // same area as its background.
        btnStartRect = btnStartBGRect;

        // Example: a rect at x 1024 with width 100 gives a pivot x of 1074.
        pivotPoint = new Vector2(btnStartBGRect.xMin + btnStartBGRect.width / 2, btnStartBGRect.yMin + btnStartBGRect.height / 2);

        exit_bgRect = new Rect(0, 0, Screen.width, Screen.height);
        exit_bgClientRect = new Rect(0, 0, exit_bgRect.width, exit_bgRect.height);

        // The exit button is centred horizontally. The try and cancel buttons are offset 18% of
        // the screen width to its left and right, which is 230.4 units on a 1280-wide screen.
        exit_btn_exitRect = new Rect((Screen.width - exit_button_exit.normal.background.width * GUIConfig.scalingY) / 2, 665f * GUIConfig.scalingY, exit_button_exit.normal.background.width * GUIConfig.scalingY, exit_button_exit.normal.background.height * GUIConfig.scalingY);
        exit_btn_tryRect = new Rect(exit_btn_exitRect.x - Screen.width * 0.18f, 665f * GUIConfig.scalingY, exit_button_try.normal.background.width * GUIConfig.scalingY, exit_button_try.normal.background.height * GUIConfig.scalingY);
        exit_btn_cancelRect = new Rect(exit_btn_exitRect.x + Screen.width * 0.18f, 665f * GUIConfig.scalingY, exit_btn_cancel.normal.background.width * GUIConfig.scalingY, exit_btn_cancel.normal.background.height * GUIConfig.scalingY);

        // Only y and height are fixed here; WindowFunctionQuit derives width and x from the
        // image's aspect ratio.
        rectImageRecommend = new Rect(400 * GUIConfig.scalingY, 350f * GUIConfig.scalingY, 0, 290 * GUIConfig.scalingY);

        // Placed in unscaled pixels near the bottom-right corner. Debug builds move it further
        // left.
        versionRect = new Rect(Screen.width - 100, Screen.height - 33, 95, 30);
        if (Debug.isDebugBuild)
            versionRect = new Rect(Screen.width - 230, Screen.height - 35, 95, 30);

        updatesTitleRect = new Rect(300f * GUIConfig.scalingX, 90f * GUIConfig.scalingY, Screen.width - 600f * GUIConfig.scalingX, 80f * GUIConfig.scalingY);
        updatesDescRect = new Rect(320f * GUIConfig.scalingX, 200f * GUIConfig.scalingY, Screen.width - 640f * GUIConfig.scalingX, 360f * GUIConfig.scalingY);
        // The OK button's left edge and the Cancel button's right edge sit at 25% and 75% of the
        // screen width, both at 72% of the height.
        updatesOKRect = new Rect(Screen.width * 0.25f, Screen.height * 0.72f, updates_ok.normal.background.width * GUIConfig.scalingX, updates_ok.normal.background.height * GUIConfig.scalingX);
        updatesCancelRect = new Rect(Screen.width * 0.75f - updates_cancel.normal.background.width * GUIConfig.scalingX, Screen.height * 0.72f, updates_cancel.normal.background.width * GUIConfig.scalingX, updates_cancel.normal.background.height * GUIConfig.scalingX);

        // On first play the flag is cleared and the app version is stored. Missile and nitrogen
        // counts are set to 3 only if both keys are absent, using -100 as the "missing" default.
        // Flush runs only in that seeding branch.
        if (GameDataSys.GetBool(GameDataKey.isFirstPlay.ToString(), true))
        {
            GameDataSys.SetBool(GameDataKey.isFirstPlay.ToString(), false);
            GameDataSys.SetString(GameDataKey.configVersion.ToString(), Config.appVersion);

            int count = GameDataSys.GetInt(GameDataKey.missileCount.ToString(), -100);
            if (count == -100)
            {
                int nitrogenCount = GameDataSys.GetInt(GameDataKey.nitrogenCount.ToString(), -100);
                if (nitrogenCount == -100)
                {
                    count = 3;
                    nitrogenCount = 3;
                    GameDataSys.SetInt(GameDataKey.missileCount.ToString(), count);
                    GameDataSys.SetInt(GameDataKey.nitrogenCount.ToString(), nitrogenCount);
                    GameDataSys.Flush();
                }
            }
        }

        // RefreshEvent is called back with the corner and quit images.
        RecommendModel.Init(RefreshEvent);
    }

    void RefreshEvent(Texture2D recommend1, Texture2D recommend2)
    {
        recommendCorner = recommend1;
        recommendQuit = recommend2;
        // New images are sized again on their next draw.
        rectImageCorner.width = 0;
        // Without this reset, a new image would be drawn in the rect sized for the old one.
        rectImageRecommend.width = 0;
    }


    // Use this for initialization
    void Start()
    {
        // Start runs once per component. A request is made with a 20% chance (Random.Range over
        // integers excludes 100, so values 0 to 19 pass). Only those requests get a further 20%
        // chance of display, about 4% overall.
        if (!hasRequestedInterstital)
        {
            hasRequestedInterstital = true;

            //请求Interstital
            if (UnityEngine.Random.Range(0, 100) < 20)
            {
                AdMob.requestInterstital();
                displayInterstital = UnityEngine.Random.Range(0, 100) < 20;
            }

        }
    }


    void OnEnable()
    {
        GameSounds.PlayBackgroundMusic();
        RecommendModel.NextRecommend();
    }


    // Update is called once per frame
    void Update()
    {
        if (isQuiting)
        {
            return;
        }

        // The start interstitial is shown at most once, on the first frame adStatus equals 1.
        if (displayInterstital)
        {
            if (AdMob.adStatus == 1)
            {
                displayInterstital = false;
                AdMob.displayInterstital();
            }
        }

        // When quitting, if adStatus is 1, the interstitial is shown and audio paused, and later
        // frames wait for status 3 before quitting. Otherwise the game quits at once.
        if (doQuit)
        {
            if (dispalyQuitAd)
            {
                if (AdMob.adStatus == 3)
                {
                    doQuit = false;
                    isQuiting = true;
                    Application.Quit();
                }
            }
            else
            {
                if (AdMob.adStatus == 1)
                {
                    AdMob.displayInterstital();
                    dispalyQuitAd = true;
                    AudioListener.pause = true;
                }
                else
                {
                    doQuit = false;
                    isQuiting = true;
                    Application.Quit();
                }
            }
        }

        // Escape counts only when no modal window is open, but F12 always counts, so the inner
        // check keeps F12 from opening the quit box over a modal. The early return skips the
        // update check and the pulse for that frame.
        if ((Input.GetKeyDown(KeyCode.Escape) && !GUIUtility.hasModalWindow) || Input.GetKeyDown(KeyCode.F12))
        {
            if (showUpdates)
            {
                showUpdates = false;
            }
            else
            {
                if (!GUIUtility.hasModalWindow)
                {
                    showQuitBox = true;
                }
            }
            return;
        }
        // The update notice is raised once per component lifetime, and the time it was shown is
        // saved.
        if (!hasShowedUpdates && CheckForUpdates.hasNewVersion)
        {
            hasShowedUpdates = true;
            showUpdates = true;
            Config.lastShowUpdatesTime = System.DateTime.Now.ToString();
            GameDataSys.SetString(GameDataKey.lastShowUpdatesTime.ToString(), Config.lastShowUpdatesTime);
            GameDataSys.Flush();
        }
        // With Offset 1, the scale rises from 1 to 1.2 in about 0.2 s and falls back in another
        // 0.2 s. On every second return to 1, pauseTime is stamped and the pulse holds for 1.5 s
        // before resuming.
        if ((pauseTime == 0) || (Time.time - pauseTime >= 1.5f))
        {
            scaleOffset += Offset * Time.deltaTime;
            pauseTime = 0;

            if (scaleOffset >= 1.2f)
            {
                Offset = -Mathf.Abs(Offset);
                scaleOffset = 1.2f;
            }
            else if (scaleOffset <= 1f)
            {
                Offset = Mathf.Abs(Offset);

                scaleOffset = 1f;
                count++;
                if (count == 2)
                {
                    pauseTime = Time.time;
                    count = 0;
                }
            }
        }
    }

    void OnGUI()
    {
        // Drawing order is back to front, so the background goes first and later controls sit on
        // top.
        GUI.DrawTexture(homepage_bgRect, homepage_bg);
        GUI.DrawTexture(homepage_logoRect, homepage_logo);
        GUI.DrawTexture(btnStartBGRect, btnGoBG);

        if (Debug.isDebugBuild)
            GUI.Label(versionRect, "IAB " + Config.appVersion, versionStyle);
        else
            GUI.Label(versionRect, Config.appVersion, versionStyle);

        //左上角推荐
        if (recommendCorner != null)
        {
            // The corner rect is sized lazily on the first draw after each RefreshEvent, which
            // delivers the promoted image; a width under 1 means not yet sized.
            if (rectImageCorner.width < 1)
            {
                // Anchored top-left at the image's size, scaled by scalingY.
                rectImageCorner = new Rect(0, 0, recommendCorner.width * GUIConfig.scalingY, recommendCorner.height * GUIConfig.scalingY);
            }
            GUI.DrawTexture(rectImageCorner, recommendCorner);

            // An invisible button over the image makes it clickable.
            if (GUI.Button(rectImageCorner, string.Empty, GUIStyle.none))
            {
                RecommendModel.OpenRecommend();
            }
        }

        if (GUI.Button(btnRateUsRect, string.Empty, btnRateUsStyle))
        {
            // Once the rating gift has been given, the button only opens the store page. Otherwise
            // it sets a flag for GUIShowInfo.
            if (GameDataSys.GetBool(GameDataKey.isHaveGiveRateUsGift.ToString(), false))
            {
                //打开评价链接，不再赠送
                Application.OpenURL(Config.androidRateUrl);
            }
            else
            {
                GUIShowInfo.isShowRateUsByHomeBtn = true;
            }
        }

        // Each toggle updates Config, starts or stops sound, and saves the choice immediately.
        if (Config.isPlaySound)
        {
            if (GUI.Button(homepage_btn_soundRect, string.Empty, homepage_btn_sound_on))
            {
                Config.isPlaySound = false;
                GameSounds.StopAllSounds();
                GameDataSys.SetBool(GameDataKey.isPlaySound.ToString(), Config.isPlaySound);
                GameDataSys.Flush();
            }
        }
        else
        {
            if (GUI.Button(homepage_btn_soundRect, string.Empty, homepage_btn_sound_off))
            {
                Config.isPlaySound = true;
                GameSounds.PlayBackgroundMusic();
                GameDataSys.SetBool(GameDataKey.isPlaySound.ToString(), Config.isPlaySound);
                GameDataSys.Flush();
            }
        }

        // The update notice takes priority over the quit box. Under either modal, the start button
        // is drawn as a still texture, and returning skips the scaling so the pulse never affects
        // the modal.
        if (showUpdates)
        {
            GUI.DrawTexture(btnStartRect, btnGoStyle.normal.background);
            GUI.ModalWindow(0, homepage_bgRect, WindowFunctionUpdates, GUIContent.none);
            return;
        }
        else if (showQuitBox)
        {
            GUI.DrawTexture(btnStartRect, btnGoStyle.normal.background);
            GUI.ModalWindow(0, exit_bgRect, WindowFunctionQuit, GUIContent.none);
            return;
        }
        else
        {
            // This changes GUI.matrix for the rest of this OnGUI pass, and only the start button
            // is drawn after it. A scale of 1.2 enlarges the button by 20% around its centre.
            GUIUtility.ScaleAroundPivot(new Vector2(scaleOffset, scaleOffset), pivotPoint);

            if (GUI.Button(btnStartRect, string.Empty, btnGoStyle))
            {
                Config.isNetMode = false;
                GUIDanjiMode();
            }
        }
    }

    void WindowFunctionUpdates(int id)
    {
        // Window contents use window coordinates. homepage_bgRect starts at 0,0, so it still fills
        // the window.
        GUI.DrawTexture(homepage_bgRect, updates_bg);
        GUI.Label(updatesTitleRect, CheckForUpdates.title, updatesTitleStyle);
        GUI.Label(updatesDescRect, CheckForUpdates.desc, quitBodyStyle);

        // OK closes the notice and opens the link from CheckForUpdates. Cancel only closes it.
        if (GUI.Button(updatesOKRect, string.Empty, updates_ok))
        {
            showUpdates = false;
            Application.OpenURL(CheckForUpdates.link);
        }
        if (GUI.Button(updatesCancelRect, string.Empty, updates_cancel))
        {
            showUpdates = false;
        }
    }



    /// <summary>
    /// 显示退出前的广告页面
    /// </summary>
    /// <param name="id">Identifier.</param>
    void WindowFunctionQuit(int id)
    {

        GUI.DrawTexture(exit_bgClientRect, bg_quit);
        if (recommendQuit != null)
        {
            // Width follows the image's aspect ratio at a fixed height. A 400×200 image at height
            // 290 gives a width of 580, centred at x 350 on a 1280-wide screen.
            if (rectImageRecommend.width < 1)
            {
                float w = rectImageRecommend.height * recommendQuit.width / recommendQuit.height;
                rectImageRecommend = new Rect((Screen.width - w) / 2, rectImageRecommend.y, w, rectImageRecommend.height);
            }
            GUI.DrawTexture(rectImageRecommend, recommendQuit);

            if (GUI.Button(rectImageRecommend, string.Empty, GUIStyle.none))
            {
                RecommendModel.OpenRecommend();
            }
        }

        // The try button opens the same recommendation as the image.
        if (GUI.Button(exit_btn_tryRect, string.Empty, exit_button_try))
        {
            RecommendModel.OpenRecommend();
        }

        if (GUI.Button(exit_btn_exitRect, string.Empty, exit_button_exit))
        {
            // The actual quit happens in Update, on the next frame.
            doQuit = true;
        }

        if (GUI.Button(exit_btn_cancelRect, string.Empty, exit_btn_cancel))
        {
            showQuitBox = false;
        }

    }

    /// <summary>
    /// Hides the home page and activates the GUISelectMoto child under the object named "Screen".
    /// </summary>
    void GUIDanjiMode()
    {
        GameSounds.PlaySelectBtn();
        gameObject.SetActive(false);
        GameObject.Find("Screen").transform.FindChild("GUISelectMoto").gameObject.SetActive(true);
    }

    void GUINetMode()
    {
        // Switches screens only when Config.isNetOK is set; otherwise clicking does nothing.
        if (Config.isNetOK)
        {
            gameObject.SetActive(false);
            GameObject.Find("Screen").transform.FindChild("GUISelectMoto").gameObject.SetActive(true);
        }
    }

    void OnApplicationQuit()
    {

    }
}
