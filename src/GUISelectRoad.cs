/*
 * Runs a Unity IMGUI road-selection screen. It shows a swipeable carousel of road thumbnails with
 * lock icons, the selected road's description and prestige rewards, and an overlay for buying one
 * road or all of them. Awake loads textures and builds text styles, and OnEnable reloads the best
 * finishing places from saved data. Start then restores the saved selection and lays out every
 * rect from design coordinates scaled by GUIConfig. Update moves the slide and bounce animations
 * through animatStatus and offsetX and rebuilds the five carousel rects, while OnGUI turns mouse
 * drags into those animations and draws everything. ChangeRoad refreshes the cached texts after
 * selectedRoad moves, and GUISelect either opens the buy overlay for a locked road or saves the
 * choice and starts the game.
 */
using UnityEngine;
using System.Text;
/// <summary>
/// Road locks are read from the bitmask Config.roadLockStatus: bit i set means road i is unlocked,
/// and every lock check here tests 1 &lt;&lt; index.
/// </summary>
public class GUISelectRoad : MonoBehaviour
{

    public Texture road_bg;
    public Texture road_bg_kuang;
    public Texture road_kuang;
    public Texture car_lock;
    public Texture[] roads;
    public Texture[] roadsBG;
    public Texture[] roadBGFlash;
    /// <summary>
    /// Indexed by best finishing place minus one, so only places 1 to 3 draw a cup.
    /// </summary>
    public Texture[] gameover_cups;
    /// <summary>
    /// Set in Awake to the same array object as roadsBG, so both names see the same elements.
    /// </summary>
    public static Texture[] staticRoadsBG;

    private Texture car_bg_jinbi;

    private Rect road_bgRect;
    private Rect road_kuangRect;
    private Rect car_btn_back_normalRect;
    private Rect car_btn_choose_normalRect;
    private Rect car_lockRect;
    private Rect name_textRect;
    private Rect desc_textRect;
    private Rect class_textRect;
    private Rect road_bg_kuangRect;
    private Rect prestigesRect;
    private Rect road_btn_unlock_allRect;
    private Rect gameover_cupsRect;
    private Rect car_bg_jinbiRect;
    private Rect empiricalValueRect;
    private Rect car_btn_restoreRect;

    /// <summary>
    /// Static so the static UnlockedRoad can read it. It ranges from 0 to StaticConfig.roadCount;
    /// the value roadCount is an end slot past the last real road, where the name, description,
    /// rewards and choose button are hidden.
    /// </summary>
    private static int selectedRoad;
    /// <summary>
    /// While true, the buy overlay is drawn, drag input is ignored, and the back and choose buttons
    /// are drawn as plain images that don't respond.
    /// </summary>
    private bool showBuyPage;
    /// <summary>
    /// Picks the all-roads product on the overlay's buy button instead of the selected road's
    /// product.
    /// </summary>
    private bool isBuyAll;
    /// <summary>
    /// When true, the overlay shows a message that the previous road must be unlocked first, with a
    /// gray button in place of a buy button.
    /// </summary>
    private bool unlockPrompt;
    private string currRoadName;
    /// <summary>
    /// Static so UnlockedRoad can rewrite the description after the road is unlocked.
    /// </summary>
    private static string currRoadDesc = string.Empty;

    private GUIStyle car_btn_back_normal = new GUIStyle();
    private GUIStyle car_btn_choose_normal = new GUIStyle();
    private GUIStyle road_btn_unlock_all = new GUIStyle();
    private GUIStyle car_btn_restore = new GUIStyle();
    private void Awake()
    {
        // Because this copies the array reference, the replacement of the last element on the next
        // line is also seen through staticRoadsBG.
        staticRoadsBG = roadsBG; 
        car_bg_jinbi = Resources.Load(Config.texturesPath + "/SelectMoto/car_bg_jinbi") as Texture2D;
        // The end slot's background is replaced at runtime, overwriting whatever was assigned to
        // the last roadsBG element.
        roadsBG[roadsBG.Length - 1] = Resources.Load(Config.texturesPath + "/SelectRoad/road_saidao_bg_new") as Texture2D;
        car_btn_back_normal.normal.background = Resources.Load(Config.texturesPath + "/SelectMoto/car_btn_back_normal") as Texture2D;
        car_btn_back_normal.active.background = Resources.Load(Config.texturesPath + "/SelectMoto/car_btn_back_selected") as Texture2D;
        car_btn_choose_normal.normal.background = Resources.Load(Config.texturesPath + "/SelectMoto/car_btn_choose_normal") as Texture2D;
        car_btn_choose_normal.active.background = Resources.Load(Config.texturesPath + "/SelectMoto/car_btn_choose_selected") as Texture2D;
        road_btn_unlock_all.normal.background = Resources.Load(Config.texturesPath + "/SelectRoad/road_btn_unlock") as Texture2D;
        road_btn_unlock_all.active.background = Resources.Load(Config.texturesPath + "/SelectRoad/road_btn_unlock_on") as Texture2D;
        car_btn_restore.normal.background = Resources.Load(Config.texturesPath + "/SelectMoto/car_btn_restore") as Texture2D;
        car_btn_restore.active.background = Resources.Load(Config.texturesPath + "/SelectMoto/car_btn_restore_on") as Texture2D;
        car_btn_choose_gray = Resources.Load(Config.texturesPath + "/Unlock/car_btn_choose_gray") as Texture2D;
        car_btn_buy_normal.normal.background = Resources.Load(Config.texturesPath + "/Unlock/car_btn_buy_normal") as Texture2D;
        car_btn_buy_normal.active.background = Resources.Load(Config.texturesPath + "/Unlock/car_btn_buy_selected") as Texture2D;
        empiricalValueStyle.font = font;
        // Sizes are multiplied by scalingX so text keeps its proportion to the layout; for
        // example, 35 at scalingX 0.5 gives 17.5, which the int cast truncates to 17.
        empiricalValueStyle.fontSize = (int)(35 * GUIConfig.scalingX);
        empiricalValueStyle.normal.textColor = Color.white;
        empiricalValueStyle.fontStyle = FontStyle.Italic;
        empiricalValueStyle.alignment = TextAnchor.MiddleCenter;


        nameStyle.font = font;
        // Chinese text uses larger sizes than other languages here and in descStyle.
        nameStyle.fontSize = (int)((Config.isChineseLanguage ? 44 : 38) * GUIConfig.scalingX);
        nameStyle.normal.textColor = Color.white;
        nameStyle.alignment = TextAnchor.MiddleCenter;
        nameStyle.wordWrap = true;

        unlockTitle.font = font;
        unlockTitle.fontSize = (int)(44 * GUIConfig.scalingX);
        unlockTitle.normal.textColor = Color.white;
        unlockTitle.fontStyle = FontStyle.Italic;
        unlockTitle.alignment = TextAnchor.MiddleCenter;

        unlockStyle.font = font;
        unlockStyle.fontSize = (int)(36 * GUIConfig.scalingX);
        unlockStyle.normal.textColor = Color.white;
        unlockStyle.fontStyle = FontStyle.Italic;
        if (!Config.isChineseLanguage)
        {
            unlockStyle.wordWrap = true;
        }

        descStyle.font = font;
        descStyle.fontSize = (int)((Config.isChineseLanguage ? 36 : 32) * GUIConfig.scalingX);
        descStyle.normal.textColor = Color.white;
        descStyle.fontStyle = FontStyle.Italic;
        descStyle.wordWrap = true;
        descStyle.alignment = TextAnchor.MiddleLeft;

        awardStyle.font = font;
        awardStyle.fontSize = (int)(32 * GUIConfig.scalingX);
        awardStyle.normal.textColor = Color.white;
        awardStyle.fontStyle = FontStyle.Italic;

        classStyle.font = font;
        classStyle.fontSize = (int)(28 * GUIConfig.scalingX);
        classStyle.normal.textColor = Color.white;
        classStyle.alignment = TextAnchor.MiddleCenter;
    }

    private void OnEnable()
    {
        // OnEnable runs each time the screen is shown again, so best places are reread from saved
        // data after every race rather than only once.
        GameSounds.PlayBackgroundMusic();
        if (bestMingcis == null)
        {
            bestMingcis = new int[StaticConfig.roadCount];
        }
        // Best places are stored as one comma-separated string in road order; for example, "1,,3"
        // gives road 0 place 1, road 1 none, road 2 place 3, and 0 for every later road.
        string records = GameDataSys.GetString(GameDataKey.bestMingci.ToString());

        string[] record = records == null ? null : records.Split(new char[] { ',' });
        for (int i = 0; i < bestMingcis.Length; i++)
        {
            // Each entry is reset first, so a road missing from the record, or the whole record
            // being null, shows no cup.
            bestMingcis[i] = 0;
            if (record != null && i < record.Length && record[i] != string.Empty)
            {
                bestMingcis[i] = int.Parse(record[i]);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        // Forces bit 0 on, so the first road is always unlocked whatever was loaded.
        Config.roadLockStatus = Config.roadLockStatus | 1;
        Config.selectedRoad = GameDataSys.GetInt(GameDataKey.selectedRoad.ToString(), 0);
        selectedRoad = Config.selectedRoad;
        // Fills currRoadName, currRoadDesc and sUnlockCondition for the restored selection before
        // the first OnGUI draws them.
        ChangeRoad();
        // The unlock-all text depends only on the price, so it is formatted once here.
        sUnlockAllCondition = string.Format(Language.unlockAllRoadCondition, StaticConfig.RoadAll.FormattedPrice);
        // maxOffset is the horizontal distance between neighbouring carousel slots, and also how
        // far a slide travels before the selection changes.
        maxOffset = 444f * GUIConfig.scalingX;
        midMap = new Vector2(640f * GUIConfig.scalingX, 266f * GUIConfig.scalingY);
        mapRect = new Rect(396f * GUIConfig.scalingX, 88f * GUIConfig.scalingY, roads[0].width * GUIConfig.scalingX, roads[0].height * GUIConfig.scalingY);


        // Scale falls with distance from the centre: 1 − distance / (3 × maxOffset) × 0.9. At
        // rest, this gives 1 for the centre, 0.7 for its neighbours and 0.4 for the outer slots.
        scales[0] = 1f - (maxOffset * 2) / (maxOffset * 3f) * 0.9f;
        scales[1] = 1f - (maxOffset) / (maxOffset * 3f) * 0.9f;
        scales[2] = 1f;
        scales[3] = 1f - (maxOffset) / (maxOffset * 3f) * 0.9f;
        scales[4] = 1f - (maxOffset * 2) / (maxOffset * 3f) * 0.9f;


        road_bgRect = new Rect(0, 0, Screen.width, Screen.height);
        road_kuangRect = new Rect(377 * GUIConfig.scalingX, 71 * GUIConfig.scalingY, road_kuang.width * GUIConfig.scalingX, road_kuang.height * GUIConfig.scalingY);
        // The cup is 60 design pixels wide with its height kept in the texture's ratio; for
        // example, a 120×90 texture gives a height of 45.
        gameover_cupsRect = new Rect(823 * GUIConfig.scalingX, 360 * GUIConfig.scalingY, 60 * GUIConfig.scalingX, 60f / gameover_cups[0].width * gameover_cups[0].height * GUIConfig.scalingY);
        name_textRect = new Rect(400 * GUIConfig.scalingX, 360 * GUIConfig.scalingY, 435 * GUIConfig.scalingX, 78 * GUIConfig.scalingY);
        class_textRect = new Rect(400 * GUIConfig.scalingX, 96 * GUIConfig.scalingY, 140 * GUIConfig.scalingX, 38 * GUIConfig.scalingY);
        desc_textRect = new Rect(40 * GUIConfig.scalingX, 620 * GUIConfig.scalingY, 1200 * GUIConfig.scalingX, 150 * GUIConfig.scalingY);

        car_bg_jinbiRect = new Rect(0, 0, car_bg_jinbi.width * GUIConfig.scalingX, car_bg_jinbi.height * GUIConfig.scalingY);
        // The value label starts 125 design pixels into the coin panel and is 133 narrower than
        // it, so it sits in the panel's right part.
        empiricalValueRect = new Rect(125 * GUIConfig.scalingX, 0, car_bg_jinbiRect.width - 133 * GUIConfig.scalingX, car_bg_jinbiRect.height);
        car_btn_restoreRect = new Rect(540 * GUIConfig.scalingX, 0, car_btn_restore.normal.background.width * GUIConfig.scalingX, car_btn_restore.normal.background.height * GUIConfig.scalingY);

        // Anchored to the bottom edge, 20 design pixels above it.
        road_bg_kuangRect = new Rect(0, Screen.height - (20 + road_bg_kuang.height) * GUIConfig.scalingY, road_bg_kuang.width * GUIConfig.scalingX, road_bg_kuang.height * GUIConfig.scalingY);

        car_btn_back_normalRect = new Rect(1074 * GUIConfig.scalingX, 10 * GUIConfig.scalingY,
                                  car_btn_back_normal.normal.background.width * GUIConfig.scalingX, car_btn_back_normal.normal.background.height * GUIConfig.scalingY);
        car_btn_choose_normalRect = new Rect(950 * GUIConfig.scalingX, 494 * GUIConfig.scalingY,
                                  car_btn_choose_normal.normal.background.width * GUIConfig.scalingX, car_btn_choose_normal.normal.background.height * GUIConfig.scalingY);

        road_btn_unlock_allRect = new Rect(600 * GUIConfig.scalingX, 494 * GUIConfig.scalingY,
                                  road_btn_unlock_all.normal.background.width * GUIConfig.scalingX, road_btn_unlock_all.normal.background.height * GUIConfig.scalingY);
        // Only the size of this rect is used: the icon is 85% of its texture, and Update places it
        // per slot and scales it again with that slot.
        car_lockRect = new Rect(0 * GUIConfig.scalingX, 0 * GUIConfig.scalingY, car_lock.width * GUIConfig.scalingX * 0.85f, car_lock.height * GUIConfig.scalingY * 0.85f);
        prestigesRect = new Rect(40 * GUIConfig.scalingX, 430 * GUIConfig.scalingY, 370 * GUIConfig.scalingX, 42 * GUIConfig.scalingY);
        car_bg_jiesuoRect = new Rect(0, 0, Screen.width, Screen.height);
        unlock_titleRect = new Rect(520 * GUIConfig.scalingX, 129 * GUIConfig.scalingY, 250 * GUIConfig.scalingX, 60 * GUIConfig.scalingY);
        unlock_conditionRect = new Rect(370 * GUIConfig.scalingX, 243 * GUIConfig.scalingY, 534 * GUIConfig.scalingX, 164 * GUIConfig.scalingY);
        car_btn_close_normalRect = new Rect(870 * GUIConfig.scalingX, 116 * GUIConfig.scalingY,
                                  car_btn_close_normal.normal.background.width * GUIConfig.scalingX, car_btn_close_normal.normal.background.height * GUIConfig.scalingY);
        car_btn_buy_normalRect = new Rect(531 * GUIConfig.scalingX, 455 * GUIConfig.scalingY,
                                  car_btn_buy_normal.normal.background.width * GUIConfig.scalingX, car_btn_buy_normal.normal.background.height * GUIConfig.scalingY);

    }
    /// <summary>
    /// Fields used by the buy overlay; their rects are laid out at the end of Start.
    /// </summary>
    public Texture car_bg_jiesuo;
    private Texture car_btn_choose_gray;
    public GUIStyle car_btn_close_normal;

    private Rect car_bg_jiesuoRect;
    private Rect car_btn_close_normalRect;
    private Rect car_btn_buy_normalRect;
    private Rect unlock_titleRect;
    private Rect unlock_conditionRect;
    public Font font;

    #region 选择道路
    //地图移动
    private Vector2 midMap;

    /// <summary>
    /// Size of one road thumbnail at full scale. Its vertical band also decides whether a press can
    /// start a drag.
    /// </summary>
    private Rect mapRect;
    private Vector2 firstPos;
    private Vector2 secondPos;
    /// <summary>
    /// 0 is idle, −1 slides left to the next road, 1 slides right to the previous road, and −2 and
    /// 2 are bounces when swiping past the end slot or the first road.
    /// </summary>
    private int animatStatus;
    /// <summary>
    /// Current horizontal shift of the whole carousel in screen pixels; it is 0 at rest.
    /// </summary>
    private float offsetX;
    private float maxOffset;
    /// <summary>
    /// Set only when a press starts inside the thumbnail band, so drags elsewhere never move the
    /// carousel.
    /// </summary>
    private bool isDragArea;

    /// <summary>
    /// Slot 2 is the selected road, and slots 1 and 3 are its neighbours. Slots 0 and 4 are drawn
    /// only during a slide, as the road that moves into neighbour position.
    /// </summary>
    private Rect[] roadsRect = new Rect[5];
    private Rect[] lockRect = new Rect[5];
    private float[] scales = new float[5];
    #endregion

    /// <summary>
    /// Marks the second half of a bounce, moving back towards 0.
    /// </summary>
    private bool returnDirection;
    /// <summary>
    /// Lets a held press trigger at most one bounce.
    /// </summary>
    private bool buttonDown;
    /// <summary>
    /// A bounce holds at its far point until the mouse is released and this becomes true.
    /// </summary>
    private bool canReturn;
    private GUIStyle car_btn_buy_normal = new GUIStyle();
    private GUIStyle empiricalValueStyle = new GUIStyle();
    private GUIStyle nameStyle = new GUIStyle();
    private GUIStyle unlockTitle = new GUIStyle();
    private GUIStyle unlockStyle = new GUIStyle();
    private GUIStyle descStyle = new GUIStyle();
    private GUIStyle awardStyle = new GUIStyle();
    private GUIStyle classStyle = new GUIStyle();

    private string sUnlockCondition = string.Empty;

    private string sUnlockAllCondition = string.Empty;
    /// <summary>
    /// Frame index into roadBGFlash, advanced by Update every 0.3 seconds.
    /// </summary>
    private int bgFlashIndex;
    private float bgFlashStartTime;

    private int[] bestMingcis;


    /// <summary>
    /// Starts true so the carousel rects are built on the first frame even while idle. After that,
    /// they are rebuilt only on frames where an animation is running, including the frame where one
    /// ends.
    /// </summary>
    private bool shouldUpdate = true;
    void Update()
    {
        // By operator precedence, Escape counts only without a modal window, but F12 always
        // counts; the inner check stops F12 from leaving the screen while a modal window is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !GUIUtility.hasModalWindow || Input.GetKeyDown(KeyCode.F12))
        {
            //返回
            if (showBuyPage)
            {
                showBuyPage = false;
            }
            else if(!GUIUtility.hasModalWindow)
            {
                GUIBack();
                return;
            }
        }

        // The carousel moves 3 × maxOffset per second, so a full slide takes about a third of a
        // second; at 60 fps, each step is maxOffset / 20.
        float step = maxOffset * 3 * Time.deltaTime;
        // Bounce at the end: move left to −maxOffset / 5, hold there until the mouse is released,
        // then return to 0 and go idle.
        if (animatStatus == -2)
        {
            shouldUpdate = true;
            if (!returnDirection)
            {
                offsetX -= step;
                if (offsetX <= -maxOffset / 5)
                {
                    returnDirection = true;
                }
            }
            else if (canReturn)
            {
                offsetX += step;
                if (offsetX >= 0)
                {
                    returnDirection = false;
                    animatStatus = 0;
                    offsetX = 0;
                }
            }
        }
        else if (animatStatus == -1)
        {
            shouldUpdate = true;
            offsetX -= step;
            // Past a full slot, the selection advances and the offset resets. At −maxOffset, slot
            // 3 sits exactly at the centre with scale 1, so slot 2 takes its place with no visible
            // jump.
            if (offsetX < -maxOffset)
            {
                selectedRoad++;
                animatStatus = 0;
                offsetX = 0;
                ChangeRoad();
                GameSounds.PlaySelectRoad();
            }
        }
        else if (animatStatus == 1)
        {
            shouldUpdate = true;
            offsetX += step;
            // Mirror of the left slide: the road from slot 1 becomes the selection once it reaches
            // the centre.
            if (offsetX > maxOffset)
            {
                selectedRoad--;
                animatStatus = 0;
                offsetX = 0;
                ChangeRoad();
                GameSounds.PlaySelectRoad();
            }
        }
        else if (animatStatus == 2)
        {
            // Mirror of the left bounce, used when swiping right on the first road.
            shouldUpdate = true;
            if (!returnDirection)
            {
                offsetX += step;
                if (offsetX > maxOffset / 5)
                {
                    returnDirection = true;
                }
            }
            else if (canReturn)
            {
                offsetX -= step;
                if (offsetX <= 0)
                {
                    returnDirection = false;
                    animatStatus = 0;
                    offsetX = 0;
                }
            }
        }

        if (shouldUpdate)
        {
            shouldUpdate = false;
            scales[0] = 1f - (maxOffset * 2) / (maxOffset * 3f) * 0.9f;
            scales[1] = 1f - (maxOffset) / (maxOffset * 3f) * 0.9f;
            scales[2] = 1f;
            scales[3] = 1f - (maxOffset) / (maxOffset * 3f) * 0.9f;
            scales[4] = 1f - (maxOffset * 2) / (maxOffset * 3f) * 0.9f;

            // Each slot's scale uses its current distance from the centre, with offsetX added;
            // slot 2 uses the absolute value. For example, at offsetX = −maxOffset / 2, slots 2
            // and 3 are both 1 − 0.5 / 3 × 0.9 = 0.85.
            scales[0] = 1f - (maxOffset * 2 - offsetX) / (maxOffset * 3f) * 0.9f;
            scales[1] = 1f - (maxOffset - offsetX) / (maxOffset * 3f) * 0.9f;
            scales[2] = 1f - (maxOffset * 0 + Mathf.Abs(offsetX)) / (maxOffset * 3f) * 0.9f;
            scales[3] = 1f - (maxOffset + offsetX) / (maxOffset * 3f) * 0.9f;
            scales[4] = 1f - (maxOffset * 2 + offsetX) / (maxOffset * 3f) * 0.9f;
            for (int i = 0; i < 5; i++)
            {
                // Each slot is centred at midMap.x + maxOffset × (i − 2) + offsetX and scaled
                // about its own centre.
                roadsRect[i] = new Rect(midMap.x + maxOffset * (i - 2) + offsetX - mapRect.width / 2 * scales[i], midMap.y - mapRect.height / 2 * scales[i], mapRect.width * scales[i], mapRect.height * scales[i]);
                // The lock icon's bottom-right corner sits at 97% of the thumbnail's width and
                // height, and the icon shrinks with the slot.
                lockRect[i] = new Rect(roadsRect[i].x + roadsRect[i].width * 0.97f - car_lockRect.width * scales[i], roadsRect[i].y + roadsRect[i].height * 0.97f - car_lockRect.height * scales[i], car_lockRect.width * scales[i], car_lockRect.height * scales[i]);
            }
        }

        // The flashing background changes frame at most every 0.3 seconds and wraps to 0 at the
        // end of roadBGFlash.
        if (Time.time - bgFlashStartTime > 0.3f)
        {
            bgFlashStartTime = Time.time;
            bgFlashIndex++;
            if (bgFlashIndex >= roadBGFlash.Length)
            {
                bgFlashIndex = 0;
            }
        }
    }

    private void OnGUI()
    {
        // Drawing order sets layering: full-screen background, flash frame, bottom bar, then the
        // selected road's background.
        GUI.DrawTexture(road_bgRect, road_bg);
        GUI.DrawTexture(road_bgRect, roadBGFlash[bgFlashIndex]);
        GUI.DrawTexture(road_bg_kuangRect, road_bg_kuang);

        GUI.DrawTexture(road_kuangRect, roadsBG[selectedRoad]);
        GUI.DrawTexture(car_bg_jinbiRect, car_bg_jinbi);
        GUI.Label(empiricalValueRect, Config.empiricalValue.ToString(), empiricalValueStyle);

        // Rewards are shown only for a real road. The first reward line always appears, and the
        // second and third appear only when RewardPrestiges has that many entries, each one row
        // lower.
        if (selectedRoad < StaticConfig.roadCount)
        {
            GUI.Label(desc_textRect, currRoadDesc, descStyle);
            GUI.Label(prestigesRect, Language.gotPrestiges, awardStyle);
            GUI.Label(new Rect(prestigesRect.x, prestigesRect.y + prestigesRect.height, prestigesRect.width, prestigesRect.height), string.Format(Language.prizePrestiges[0], StaticConfig.Road[selectedRoad].RewardPrestiges[0]), awardStyle);
            if (StaticConfig.Road[selectedRoad].RewardPrestiges.Length > 1)
            {
                GUI.Label(new Rect(prestigesRect.x, prestigesRect.y + prestigesRect.height * 2, prestigesRect.width, prestigesRect.height), string.Format(Language.prizePrestiges[1], StaticConfig.Road[selectedRoad].RewardPrestiges[1]), awardStyle);
            }
            if (StaticConfig.Road[selectedRoad].RewardPrestiges.Length > 2)
            {
                GUI.Label(new Rect(prestigesRect.x, prestigesRect.y + prestigesRect.height * 3, prestigesRect.width, prestigesRect.height), string.Format(Language.prizePrestiges[2], StaticConfig.Road[selectedRoad].RewardPrestiges[2]), awardStyle);
            }
        }
        if (!showBuyPage)
        {
            #region 拖动选择赛道
            // A press is tracked only while idle, so clicks during an animation can't start a
            // swipe.
            if (Event.current.type == EventType.MouseDown)
            {
                if (animatStatus == 0)
                {
                    firstPos = Event.current.mousePosition;
                    if (firstPos.y > mapRect.y && firstPos.y < mapRect.y + mapRect.height)
                    {
                        isDragArea = true;
                    }
                    else
                    {
                        isDragArea = false;
                    }
                    buttonDown = true;
                }
            }
            else if (Event.current.type == EventType.MouseUp)
            {
                // Release clears the drag state and lets a held bounce return to rest.
                buttonDown = false;
                isDragArea = false;
                firstPos = new Vector2(0, 0);
                secondPos = new Vector2(0, 0);
                canReturn = true;
            }
            else if (Event.current.type == EventType.MouseDrag)
            {
                // A horizontal move of more than 20 pixels from the press point starts a slide.
                // Because firstPos is kept for the whole press, continuing to drag after a slide
                // ends can start another one.
                if (animatStatus == 0 && isDragArea)
                {
                    secondPos = Event.current.mousePosition;

                    //左滑
                    if (secondPos.x < firstPos.x && firstPos.x - secondPos.x > 20)
                    {
                        // A left swipe moves on as long as the end slot hasn't been reached;
                        // otherwise, it bounces, at most once per press.
                        if (selectedRoad < StaticConfig.roadCount)
                        {
                            animatStatus = -1;

                        }
                        else if (buttonDown)
                        {
                            animatStatus = -2;
                            canReturn = false;
                        }
                        buttonDown = false;
                    }
                    //右滑
                    else if (secondPos.x > firstPos.x && secondPos.x - firstPos.x > 20)
                    {
                        // A right swipe moves back unless on the first road, where it bounces at
                        // most once per press.
                        if (selectedRoad > 0)
                        {
                            animatStatus = 1;
                        }
                        else if (buttonDown)
                        {
                            animatStatus = 2;
                            canReturn = false;
                        }
                        buttonDown = false;
                    }
                }
            }
            #endregion
        }

        // The frame is drawn before the thumbnails, so the thumbnails appear on top of it.
        GUI.DrawTexture(road_kuangRect, road_kuang);
        if (selectedRoad < StaticConfig.roadCount)
        {
            GUI.Label(class_textRect, Language.roadClasses[StaticConfig.Road[selectedRoad].ClassIndex], classStyle);
            GUI.Label(name_textRect, currRoadName, nameStyle);
            // 0 means no recorded place, so only places 1 to 3 draw a cup.
            if (bestMingcis[selectedRoad] > 0 && bestMingcis[selectedRoad] <= 3)
            {
                GUI.DrawTexture(gameover_cupsRect, gameover_cups[bestMingcis[selectedRoad] - 1]);
            }
               
        }
        #region 绘制赛道
        // Slot 0 is drawn only during a right slide, showing the road two to the left as it moves
        // into view.
        if (animatStatus == 1)
        {
            // Alpha is the square of the scale, so at rest the neighbours are 0.49 opaque and the
            // outer slots 0.16.
            GUI.color = new Color(1f, 1f, 1f, scales[0] * scales[0]);
            if (selectedRoad >= 2)
            {
                GUI.DrawTexture(roadsRect[0], roads[selectedRoad - 2]);
                if ((Config.roadLockStatus & (1 << (selectedRoad - 2))) == 0)
                {
                    // Lock icons on slots other than the centre are drawn as buttons, but their
                    // clicks are ignored.
                    GUI.Button(lockRect[0], car_lock, GUIStyle.none);
                }
            }
        }

        GUI.color = new Color(1f, 1f, 1f, scales[1] * scales[1]);
        if (selectedRoad >= 1)
        {
            GUI.DrawTexture(roadsRect[1], roads[selectedRoad - 1]);
            if ((Config.roadLockStatus & (1 << (selectedRoad - 1))) == 0)
            {
                GUI.Button(lockRect[1], car_lock, GUIStyle.none);
            }
        }

        GUI.color = new Color(1f, 1f, 1f, scales[2] * scales[2]);
        if (selectedRoad < StaticConfig.roadCount)
        {
            GUI.DrawTexture(roadsRect[2], roads[selectedRoad]);

            if ((Config.roadLockStatus & (1 << (selectedRoad))) == 0)
            {
                // Clicking the centre lock works like the choose button, and only while the
                // carousel is idle.
                if (GUI.Button(lockRect[2], car_lock, GUIStyle.none))
                {
                    if (animatStatus == 0)
                    {
                        GUISelect();
                    }
                }
            }
        }

        GUI.color = new Color(1f, 1f, 1f, scales[3] * scales[3]);
        if (selectedRoad < StaticConfig.roadCount)
        {
            // For the last real road this reads roads[roadCount], the image shown for the end
            // slot, which gets no lock icon.
            GUI.DrawTexture(roadsRect[3], roads[selectedRoad + 1]);
            if (selectedRoad < roads.Length - 2 && ((Config.roadLockStatus & (1 << (selectedRoad + 1))) == 0))
            {
                GUI.Button(lockRect[3], car_lock, GUIStyle.none);
            }
        }
        if (animatStatus == -1)
        {
            GUI.color = new Color(1f, 1f, 1f, scales[4] * scales[4]);
            if (selectedRoad < roads.Length - 2)
            {
                GUI.DrawTexture(roadsRect[4], roads[selectedRoad + 2]);
                if (selectedRoad < roads.Length - 3 && ((Config.roadLockStatus & (1 << (selectedRoad + 2))) == 0))
                {
                    GUI.Button(lockRect[4], car_lock, GUIStyle.none);
                }
            }
        }
        #endregion

        // Resets the tint left over from the thumbnails so buttons and the overlay draw fully
        // opaque.
        GUI.color = Color.white;
        if (showBuyPage)
        {
            // While the overlay is open, the back and choose buttons are drawn only as images, so
            // they look unchanged but can't be clicked.
            GUI.DrawTexture(car_btn_back_normalRect, car_btn_back_normal.normal.background);
            GUI.DrawTexture(car_btn_choose_normalRect, car_btn_choose_normal.normal.background);
        }
        else
        {
            if (GUI.Button(car_btn_back_normalRect, string.Empty, car_btn_back_normal))
            {
                GUIBack();
            }
            if (selectedRoad < StaticConfig.roadCount)
            {
                if (GUI.Button(car_btn_choose_normalRect, string.Empty, car_btn_choose_normal))
                {
                    if (animatStatus == 0)
                    {
                        GUISelect();
                    }
                }
            }

            // Counts locked roads; the unlock-all button shows while at least one road is still
            // locked.
            int leftRoadCount = 0;
            for (int i = 0; i < StaticConfig.roadCount; i++)
            {
                if ((Config.roadLockStatus & (1 << i)) == 0)
                {
                    leftRoadCount++;
                }
            }
            if (leftRoadCount >= 1)
            {
                if (GUI.Button(road_btn_unlock_allRect, string.Empty, road_btn_unlock_all))
                {
                    unlockPrompt = false;
                    isBuyAll = true;
                    showBuyPage = true;
                }

            }
        }

        if (showBuyPage)
        {
            GUI.DrawTexture(car_bg_jiesuoRect, car_bg_jiesuo);

            // Shown when the previous road is also locked: no purchase is offered, and the message
            // names the previous road and the current one.
            if (unlockPrompt)
            {
                GUI.Label(unlock_titleRect, Language.unlockTitlePrompt, unlockTitle);
                GUI.DrawTexture(car_btn_buy_normalRect, car_btn_choose_gray);
                string sUnlockPrompt = string.Format(Language.unlockRoadPrompt, StaticConfig.Road[selectedRoad - 1].Name, currRoadName);
                GUI.Label(unlock_conditionRect, sUnlockPrompt, unlockStyle);
            }
            else
            {
                GUI.Label(unlock_titleRect, Language.unlockTitleRoad, unlockTitle);
                if (isBuyAll)
                {
                    if (GUI.Button(car_btn_buy_normalRect, string.Empty, car_btn_buy_normal))
                    {
                        Buy(true);
                    }

                    GUI.Label(unlock_conditionRect, sUnlockAllCondition, unlockStyle);
                }
                else
                {
                    if (GUI.Button(car_btn_buy_normalRect, string.Empty, car_btn_buy_normal))
                    {
                        Buy(false);
                    }

                    GUI.Label(unlock_conditionRect, sUnlockCondition, unlockStyle);
                }
            }

            // Closing the overlay only hides it; Escape or F12 in Update does the same.
            if (GUI.Button(car_btn_close_normalRect, string.Empty, car_btn_close_normal))
            {
                showBuyPage = false;
            }
        }
    }

    /// <summary>
    /// Static entry point that, once the selected road's bit is set, replaces its locked
    /// description, which includes the unlock terms, with the first line only. This matches the
    /// unlocked branch of ChangeRoad.
    /// </summary>
    public static void UnlockedRoad()
    {
        if ((Config.roadLockStatus & (1 << selectedRoad)) != 0)
        {
            // Only the text before the first newline is kept. When the newline is the first
            // character or there is none, the whole description is used.
            int index = StaticConfig.Road[selectedRoad].Description.IndexOf('\n');
            if (index > 0)
            {
                currRoadDesc = StaticConfig.Road[selectedRoad].Description.Substring(0, index);
            }
            else
            {
                currRoadDesc = StaticConfig.Road[selectedRoad].Description;
            }
        }
    }

    /// <summary>
    /// Refreshes the cached name, description and single-road unlock text for selectedRoad. It must
    /// run after every change of selectedRoad, because OnGUI only draws these cached strings.
    /// </summary>
    private void ChangeRoad()
    {
        if (selectedRoad < StaticConfig.roadCount)
        {
            // 未解锁的
            if ((Config.roadLockStatus & (1 << selectedRoad)) == 0)
            {
                string sUnlockconditionDesc = string.Empty;
                // UnlockCondition 2 or 3 selects the matching rank wording, and any other value
                // means first place. The full description is then used as a format string, with
                // {0} as the rank word and {1} as the road's price.
                switch (StaticConfig.Road[selectedRoad].UnlockCondition)
                {
                    case 2:
                        sUnlockconditionDesc = Config.isChineseLanguage ? "前两名" : "2nd";
                        break;
                    case 3:
                        sUnlockconditionDesc = Config.isChineseLanguage ? "前三甲" : "3rd";
                        break;
                    default:
                        sUnlockconditionDesc = Config.isChineseLanguage ? "冠军" : "1st";
                        break;
                }
                currRoadDesc = string.Format(StaticConfig.Road[selectedRoad].Description, sUnlockconditionDesc, StaticConfig.Road[selectedRoad].FormattedPrice);
            }
            else
            {
                int index = StaticConfig.Road[selectedRoad].Description.IndexOf('\n');
                if (index > 0)
                {
                    currRoadDesc = StaticConfig.Road[selectedRoad].Description.Substring(0, index);
                }
                else
                {
                    currRoadDesc = StaticConfig.Road[selectedRoad].Description;
                }
            }

            currRoadName = StaticConfig.Road[selectedRoad].Name;
            sUnlockCondition = string.Format(Language.unlockRoadCondition, currRoadName, StaticConfig.Road[selectedRoad].FormattedPrice);
        }
        else
        {
            currRoadDesc = string.Empty;
            currRoadName = string.Empty;
            sUnlockCondition = string.Empty;
        }

    }

    /// <summary>
    /// Jumps straight to a road without the slide animation, then refreshes the texts and plays the
    /// select sound.
    /// </summary>
    private void GUIChangeRoad(int select)
    {
        selectedRoad = select;

        ChangeRoad();

        GameSounds.PlaySelectRoad();
    }

    /// <summary>
    /// Hides this screen and activates the GUISelectMoto child of the "Screen" object.
    /// </summary>
    private void GUIBack()
    {
        GameSounds.PlayBackBtn();

        gameObject.SetActive(false);

        GameObject.Find("Screen").transform.FindChild("GUISelectMoto").gameObject.SetActive(true);
    }

    private void GUISelect()
    {
        // A locked road opens the buy overlay. unlockPrompt is set when the road before it is also
        // locked, so only the next road in order can be bought singly.
        if ((Config.roadLockStatus & (1 << selectedRoad)) == 0)
        {
            // 已经解锁前一个赛道，未解锁当前赛道，可以购买
            unlockPrompt = (Config.roadLockStatus & (1 << (selectedRoad - 1))) == 0;
            isBuyAll = false;
            showBuyPage = true;
            return;
        }
        // For an unlocked road, the choice is copied to Config.selectedRoad before
        // GameDeployment.Start runs, and then saved and flushed so Start restores it next time.
        GameSounds.PlaySelectBtn();
        Config.selectedRoad = selectedRoad;

        gameObject.SetActive(false);

        GameDeployment.Start();
        GameSounds.SlowStopBackMusic();

        //游戏初始开启主界面
        GameObject.Find("Screen").transform.FindChild("GUIMainPage").gameObject.SetActive(true);

        GameDataSys.SetInt(GameDataKey.selectedRoad.ToString(), Config.selectedRoad);
        GameDataSys.Flush();

        // Releases assets that are no longer referenced after leaving this screen.
        Resources.UnloadUnusedAssets();
    }

    private void Buy(bool isBuyAllRoad)
    {
        // The overlay is closed first, so every outcome, including no network, returns to the
        // carousel.
        showBuyPage = false;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GUIShowInfo.Show(Language.notNetwork, true);
            return;
        }

        // The waiting message is shown without being dismissed here.
        GUIShowInfo.Show(Language.buyWating, false);

        string id;
        string name;
        string price;
        if (isBuyAllRoad)
        {
            id = StaticConfig.RoadAll.ProductId;
            name = "BuyAllRoad";
            price = StaticConfig.RoadAll.Price.ToString();
        }
        else
        {
            id = StaticConfig.Road[selectedRoad].ProductId;
            name = StaticConfig.Road[selectedRoad].Name;
            price = StaticConfig.Road[selectedRoad].Price.ToString();
            // Stores the road index rather than a product ID, marking which road a single purchase
            // is for.
            Config.currentRoadProductId = selectedRoad;
        }

        //Debug调试
        if (Debug.isDebugBuild)
        {
            Config.currentBuyProductId = id;
            id = Config.iabTestProductID;
            price = "0.01";
        }

        // Gets the current Android activity through UnityPlayer and calls its callPurchase(id,
        // name, price) method. The using blocks dispose the Java references after the call, and no
        // result is handled here.
        using (AndroidJavaClass jcActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject joActivity = jcActivity.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            joActivity.Call("callPurchase", id, name, price);
        }
    }

    private void RestorePurchases()
    {
    }
}
