/*
 * Runs a table-driven tutorial in which each TriggerGuideTable row, fetched by ID, says what to
 * show and which row follows through nextID. In the popup form, SetData loads the starting row,
 * OnFormShown resets the widgets, and Refresh dispatches on the row's fields: it fades in pictures
 * and intro text, plays reward effects, hands the row to GuideFishingBattleUI, or switches to a
 * separate overlay. The overlay is static state (guideLayer, nextGuideID, winTweener,
 * isGuideLayerCanClick). It is built lazily on GRoot, frames a target rectangle, and its continue
 * button opens or notifies the form named by the next row. Progress goes to the server through
 * SavePoint and is copied into FishingUtility.guideProgress, and input is blocked globally through
 * GRoot.touchable while tweens run.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class TriggerGuideUI : BaseUIForm
{
    public static readonly int[] HLTRAIN_CONFIG = new int[] { 10100, 10200, 10400, 10300, 10600, 10500, 10700 };
    public static readonly int[] ZHUOYAO_CONFIG = new int[] { 20100, 20200, 20300, 20400, 20000, 20001, 20500 };
    public static readonly int[] PVP_CONFIG = new int[] { 30100, 30200, 30300, 30400 };
    public static readonly int[] MATCH_CONFIG = new int[] { 40100 };
    public static readonly int[] CHAPTER_CONFIG = new int[] { 50100, 50200 };
    public static readonly int[] EQUIPMENT_CONFIG = new int[] { 60100, 60200 };
    public static readonly int[] COMPULSORY_CONFIG = new int[] { 70101, 70102, 70103, 70104, 70105, 70106, 70107 };
    /// <summary>
    /// One-shot callback that close() invokes and then clears; Go clears it without invoking it, so
    /// jumping to a channel suppresses it.
    /// </summary>
    public static System.Action prexGuideEnd;

    public static int maxBulletCount;

    public static int bulletCount = 0;

    /// <summary>
    /// arrowPoss, arrowRectPoss and moveArrows are parallel arrays indexed by
    /// TriggerGuideTable.arrowDir (0 to 3); moveArrows[i] is the effect played inside
    /// arrowRectPoss[i].
    /// </summary>
    static string[] arrowPoss = new string[] { "left", "up", "right", "down" };
    static string[] arrowRectPoss = new string[] { "right_rect", "up_rect", "left_rect", "down_rect" };
    static string[] moveArrows = new string[] { "Prefabs_Effect/others_xsyd_z", "Prefabs_Effect/others_xsyd_s", "Prefabs_Effect/others_xsyd_y", "Prefabs_Effect/others_xsyd_x" };
    /// <summary>
    /// Row ID that the overlay's continue button advances to; 0 means the button dismisses the
    /// overlay instead. SetGuideLayer sets it.
    /// </summary>
    static int nextGuideID = -1;
    /// <summary>
    /// Child names registered in m_picInfos during OnInit; OnInit also adds picture names taken
    /// from the table rows.
    /// </summary>
    static string[] picGOs = new string[] { "wa_team", "hl_train", "hl_train1", "hl_train2", "hl_train3", "hl_train4", "hl_train5", "hl_train5_wa", "hl_train6",
        "zhuoyao", "zhuoyao1", "zhuaoyao1_tip", "zhuoyao2","zhuaoyao2_tip","zhuoyao3","zhuaoyao3_tip", "biwu","biwu2","biwu_info","biwu3_info","biwu2_tip",
        "match","guanqia_tip1","guanqia_tip2","duanzao_tips", "qianghua_tips", "tip_text2","new1_checkpoint","new2_hill","new3_holl","new4_mountain",
        "new5_leitai", "new6_biwu", "new7_match", "hall"};
    public static GComponent guideLayer;
    public static Tweener winTweener;
    /// <summary>
    /// Stays false while the overlay window is moving, so continue clicks during the 0.5 s tween
    /// are ignored; TweenWindow sets it to true.
    /// </summary>
    public static bool isGuideLayerCanClick = false;

    private Dictionary<string, GObject> m_picInfos = new Dictionary<string, GObject>();
    private GObject bg;
    private GObject bg3;
    private GObject tip_text;
    private GObject intro;
    private GLoader interroLeader;
    private GTextField interroTF;
    private GLoader talkLoader;
    private GTextField talkTF;
    private GTextField questionTF;
    private GButton button_yes;
    private GObject button_hide;
    private GButton button_yes2;
    private GButton button_quxiao;

    private TriggerGuideTable table;
    private GComponent rect;
    /// <summary>
    /// Cached delegate, so each rebuilt overlay gets the same handler instance through onClick.Set.
    /// </summary>
    private static EventCallback1 guideLayerCallbackBeh;

    /// <summary>
    /// Acts only when guideProgress is at least 999. It asks the server for the saved point of this
    /// schedule and, if the reply is 0, saves it and opens the form with schedule as the starting
    /// row ID, so each schedule is shown only while the server has nothing saved for it.
    /// </summary>
    public static void ReqGuidePoint(int schedule)
    {
        if (FishingUtility.guideProgress >= 999)
        {
            Singleton<HttpHelper>.Instance
                .CommonRequest<GuideSaveData>("InterfaceQpApi/NewbieGuide/GuideGetSaveNewPoint.aspx",
                (HttpConvert data) =>
                {
                    if (((GuideSaveData)data.data).GuideSavePoint == 0)
                    {
                        SavePoint(schedule, 1);
                        UIManager.Instance.ShowUIForms("TriggerGuideUI", schedule);
                    }
                }, new List<string> { "schedule" }, new List<object> { schedule });
        }
    }

    public static TriggerGuideUI instance = null;

    /// <summary>
    /// Lazy singleton; the first access creates the form and marks it as a popup.
    /// </summary>
    public static TriggerGuideUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TriggerGuideUI();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    /// <summary>
    /// Fire-and-forget request with a null callback; it sends a fixed version string, the row ID
    /// and the point type.
    /// </summary>
    public static void SavePoint(int siCurPoint, int iGuideType)
    {
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/NewbieGuide/GuideSaveNewPoint.aspx", null, new List<string> { "version", "schedule", "point" }, new List<object> { "1.1.10.5", siCurPoint, iGuideType });
    }

    /// <summary>
    /// Switches touch for the whole GRoot, so every path that disables it relies on a later tween
    /// completion, timer or Reset to turn it back on.
    /// </summary>
    public static void SetTouchable(bool canTouch, string hint = "")
    {
        Debug.Log("<color=#00CCCC>-----SetTouchable touch: </color>" + canTouch + " ,hint: " + hint);
        GRoot.inst.touchable = canTouch;
    }

    /// <summary>
    /// Builds the overlay first, because TransformRect needs guideLayer as the target space; the
    /// target's bounds are converted into overlay coordinates so the window lands over the target
    /// however deeply it is nested.
    /// </summary>
    public static void LoadGuideLayer(GObject target, TriggerGuideTable _table)
    {
        Debug.Log("LoadGuideLayer obj, TriggerGuideTable.ID: " + target + " " + _table.ID);
        Constructguide_tipform();
        Rect r = target.TransformRect(new Rect(0, 0, target.width, target.height), guideLayer);
        SetGuideLayer(r.size.x, r.size.y, r.position, _table);
    }

    public static void LoadGuideLayer(float width, float height, Vector2 position, TriggerGuideTable _table)
    {
        Constructguide_tipform();
        SetGuideLayer(width, height, position, _table);
    }

    /// <summary>
    /// Stops any running window move before disposing of the layer; setting guideLayer to null
    /// makes the next LoadGuideLayer build a fresh one.
    /// </summary>
    public static void ClearGuideLayer()
    {
        if (guideLayer != null)
        {
            winTweener.Kill();
            GRoot.inst.RemoveChild(guideLayer, true);
            guideLayer = null;
        }
    }

    /// <summary>
    /// Builds the overlay only once; the Size relation keeps it matched to GRoot when the screen
    /// resizes.
    /// </summary>
    private static void Constructguide_tipform()
    {
        if (guideLayer == null)
        {
            guideLayer = UIPackage.CreateObject("GuidePackage", "GuideLayer").asCom;
            guideLayer.SetSize(GRoot.inst.width, GRoot.inst.height);
            guideLayer.AddRelation(GRoot.inst, RelationType.Size);
            GRoot.inst.AddChild(guideLayer);
            var guideLayerCallback = guideLayer.GetChild("bt_continue").onClick;
            if (guideLayerCallbackBeh == null)
            {
                guideLayerCallbackBeh = OnGuideLayerContinue;
            }
            guideLayerCallback.Set(guideLayerCallbackBeh);
        }
    }

    /// <summary>
    /// Requires guideLayer to exist. It blocks input and overlay clicks, resizes the window to
    /// whole pixels and tweens it to the position over 0.5 s; the tween's completion calls
    /// TweenWindow, which re-enables both.
    /// </summary>
    public static void SetGuideLayer(float width, float height, Vector2 position, TriggerGuideTable _table)
    {
        isGuideLayerCanClick = false;
        SetTouchable(false);
        GObject window = guideLayer.GetChild("window");
        window.size = new Vector2((int)width, (int)height);
        var tw = window.TweenMove(new Vector2((int)position.x, (int)position.y), 0.5f);
        if (moveCallback == null)
        {
            moveCallback = TweenWindow;
        }
        winTweener = tw.OnComplete(moveCallback);

        // Parity selects which pair of hint rectangles to show. For arrowDir 1 ("up"), even is 1,
        // so only indices 0 and 2 ("right_rect" and "left_rect") pass i % 2 != even and play their
        // effects.
        int even = _table.arrowDir % 2;
        for (int i = 0; i < arrowPoss.Length; i++)
        {
            var go = guideLayer.GetChild(arrowPoss[i]);
            go.visible = false;
            // Only the arrow whose index matches arrowDir fades in and gets arrowContent; all the
            // others are hidden.
            if (i == _table.arrowDir)
            {
                go.visible = true;
                go.alpha = 0;
                go.TweenFade(1, 0.5f);
                go.asCom.GetChild("tip_word").asTextField.text = _table.arrowContent;
            }

            var rect = guideLayer.GetChild(arrowRectPoss[i]).asGraph;
            if (i % 2 != even)
            {
                rect.visible = true;
                UIUtility.Instance.PlayEffect(moveArrows[i], rect, new Vector3(0, 0, 1000), Vector3.one, Vector3.zero, false, true);
            }
            else
            {
                rect.visible = false;
            }
        }
        nextGuideID = _table.nextID;
        // The continue button is shown only when a next row exists; the check on the next line can
        // still hide it.
        guideLayer.GetChild("bt_continue").visible = nextGuideID != 0;
        if (_table.skillID != 0)//教学引导，进玩家技能攻击教学时，不显示继续文本
        {
            guideLayer.GetChild("bt_continue").visible = false;
        }
    }

    /// <summary>
    /// Completion handler of the window tween: overlay clicks and global touch become available
    /// only after the move finishes.
    /// </summary>
    private static void TweenWindow()
    {
        isGuideLayerCanClick = true;
        SetTouchable(true);
    }

    private static TweenCallback moveCallback;

    /// <summary>
    /// Does nothing until the window tween has finished. If the next row names a UI, that form is
    /// opened with a TriggerGuideComponent when it is not already shown; otherwise progress is
    /// updated and the open form runs ExeGuideDialogue. A next row with an empty UIName leaves the
    /// overlay unchanged.
    /// </summary>
    private static void OnGuideLayerContinue(EventContext context)
    {
        if (isGuideLayerCanClick)
        {
            if (nextGuideID != 0)
            {
                TriggerGuideTable _tableNext = LoadTables.GetInstance().GetValue<TriggerGuideTable>(nextGuideID);
                if (_tableNext.UIName != string.Empty)
                {
                    BaseUIForm _obj = UIManager.Instance.GetBaseUIForm(_tableNext.UIName);
                    if (_obj == null)
                    {
                        UIManager.Instance.ShowUIForms(_tableNext.UIName, new TriggerGuideComponent { triggerGuideID = _tableNext.ID });
                    }
                    else
                    {
                        FishingUtility.guideProgress = _tableNext.ID;
                        _obj.ExeGuideDialogue(_tableNext.ID);
                    }
                }
            }
            else//nextGuideID == 0
            {
                ClearGuideLayer();
            }
        }
    }

    /// <summary>
    /// Expects arvgs[0] to be an int row ID and records it on the server straight away.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        table = LoadTables.GetInstance().GetValue<TriggerGuideTable>((int)arvgs[0]);
        Debug.Log(">> TriggerGuideUI SetData table.ID: " + table.ID);
        SavePoint(table.ID, 1);
    }

    /// <summary>
    /// Builds the popup content, caches its widgets and registers every picture the rows can name,
    /// so PlayPic can look pictures up by key; Reset at the end starts with everything hidden.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("GuidePackage", "guide_block").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        rect = new GComponent();
        contentPane.AddChild(rect);

        bg = contentPane.GetChild("bg");
        bg3 = contentPane.GetChild("bg3");
        tip_text = contentPane.GetChild("tip_text");
        intro = contentPane.GetChild("introduce");


        interroLeader = contentPane.GetChild("Role").asLoader;
        interroTF = contentPane.GetChild("Content").asTextField;
        talkLoader = contentPane.GetChild("wa_team").asLoader;
        talkTF = contentPane.GetChild("Content2").asTextField;
        questionTF = contentPane.GetChild("tips_text").asTextField;
        button_yes = contentPane.GetChild("go").asButton;
        button_hide = contentPane.GetChild("button2");
        button_yes2 = contentPane.GetChild("go2").asButton;
        button_quxiao = contentPane.GetChild("quxiao2").asButton;

        for (int i = 0; i < picGOs.Length; i++)
        {
            m_picInfos.Add(picGOs[i], contentPane.GetChild(picGOs[i]));
        }
        var dict = LoadTables.GetInstance().GetDict<TriggerGuideTable>();
        foreach (var pair in dict)
        {
            TriggerGuideTable value = (TriggerGuideTable)pair.Value;
            for (int i = 0; i < value.pics.Count; i++)
            {
                Debug.Log("value.pics[i]: " + value.pics[i] + " fgo: " + contentPane.GetChild(value.pics[i]));
                // ContainsKey avoids a duplicate-key exception from Add when rows share picture
                // names with picGOs or with each other; the GetChild check skips names that this
                // component does not contain.
                if (!m_picInfos.ContainsKey(value.pics[i]) && contentPane.GetChild(value.pics[i]) != null)
                {
                    m_picInfos.Add(value.pics[i], contentPane.GetChild(value.pics[i]));
                }
            }
        }
        foreach (var item in m_picInfos)
        {
            Debug.Log(item.Key + " , " + item.Value);
        }
        // A click anywhere on the form advances the guide.
        onClick.Add(ExeNextGuide);
        button_yes.onClick.Add(Go);
        button_yes2.onClick.Add(Go);
        button_quxiao.onClick.Add(Button3Click);
        bg.visible = false;
        Reset();
    }

    /// <summary>
    /// Clears prexGuideEnd so a later close does not run it, then navigates to the row's channel;
    /// the form itself is not closed here.
    /// </summary>
    void Go()
    {
        prexGuideEnd = null;
        UIUtility.Instance.Go(table.ChannelId, 0);
    }

    void Button3Click()
    {
        close();
    }

    /// <summary>
    /// Moves to nextID, saving the point and updating guideProgress, then runs Reset and Refresh
    /// for the new row. On the last row it closes the form, except when the row has a channel and
    /// ButtonType 2, where it stays open. The timer in Refresh calls it with a null context.
    /// </summary>
    void ExeNextGuide(EventContext context)
    {
        if (table == null)
        {
            return;
        }
        if (table.nextID != 0)
        {
            table = LoadTables.GetInstance().GetValue<TriggerGuideTable>(table.nextID);

            Debug.Log("-- TriggerGuideUI ExeNextGuide table.ID: " + table.ID);
            SavePoint(table.ID, 1);
            FishingUtility.guideProgress = table.ID;
            Reset();
            Refresh();
        }
        else if (table.ChannelId == 0 || table.ButtonType != 2)
        {
            close();
        }
    }

    /// <summary>
    /// Hides the shared widgets and pictures, clears loader URLs and texts, and restores touch, so
    /// each row starts from a blank form.
    /// </summary>
    void Reset()
    {
        bg3.visible = false;
        intro.visible = false;
        tip_text.visible = false;
        button_yes.visible = false;
        button_hide.visible = false;
        interroLeader.url = string.Empty;
        talkLoader.url = string.Empty;
        interroTF.text = talkTF.text = questionTF.text = string.Empty;
        SetTouchable(true);
        foreach (var item in m_picInfos)
        {
            item.Value.visible = false;
        }
    }

    /// <summary>
    /// Guide firing stays disabled until close sets GuideFiredBullets.canFire back to true.
    /// </summary>
    protected override void OnFormShown()
    {
        base.OnFormShown();
        GuideFiredBullets.canFire = false;
        Reset();
        Refresh();
    }

    /// <summary>
    /// Checks the row's fields in a fixed order; each branch that returns ends the dispatch.
    /// Pictures or intro start before the skillID, UIName, 102 and huluID2 checks, so those rows
    /// begin their pictures and then close right away.
    /// </summary>
    void Refresh()
    {
        if (table == null)
        {
            return;
        }
        // Row 999 opens the main and monster UIs and sends a signup for the first group of
        // hdcyGroupItems, with a single battery of id 1 in slot 0.
        if (table.ID == 999)
        {
            UIManager.Instance.ShowUIForms("MainUI", true);
            UIManager.Instance.ShowUIForms("MonsterMode");

            BatteryData d = new BatteryData();
            d.id = 1;
            SelectBattery.Instance.CurSelectBattery.Clear();
            SelectBattery.Instance.CurSelectBattery.Add(0, d);
            MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest(MainUI.Instance.hdcyGroupItems[0].GroupID, 1, true, SelectBattery.Instance.SelectCannons());
            return;
        }
        // The action button applies only to rows with a channel: ButtonType 1 shows "go", 2 shows
        // "button2", and any other value leaves both hidden after Reset.
        if (table.ChannelId != 0)
        {
            if (table.ButtonType == 1)
            {
                button_yes.visible = true;
                button_hide.visible = false;
            }
            else if (table.ButtonType == 2)
            {
                button_hide.visible = true;
                button_yes.visible = false;
            }
        }
        // Closes the form, sets progress to 900 and starts the PVP guide.
        if (table.pvpStart == 2)
        {
            close();
            FishingUtility.guideProgress = 900;
            EntityManager.Inst.StartPvpGuide();
            return;
        }
        // Reward rows hide the form and add the gold at once. The effect spawns after
        // effectDelayTime milliseconds (500 gives 0.5 s); a separate fixed 2 s timer shows the
        // form again and advances, and input is blocked for those 2 s.
        if (table.goldEffectName != string.Empty)
        {
            Debug.Log("table.ID, goldEffectName: " + table.ID + " , " + table.goldEffectName);
            if (table.goldCount > 0)
            {
                GuideFishingBattleUI.Instance.AddGold(table.goldCount);
            }
            visible = false;

            // Timers.Add takes the interval in seconds and a repeat count of 1, so each callback
            // fires once.
            Timers.inst.Add(table.effectDelayTime / 1000f, 1, delegate (object param)
            {
                GameObject go = PrefabPoolingSystem.Spawn(table.goldEffectName, true, PrefabPoolingSystem.GO_DEFAULT_POS, Quaternion.identity);
                go.SetActive(true);
                
                // For prop rows, adds the prop's box effect and sets the count text to "1" on the
                // first child of the "GameObject" node under the prefab's first child.
                if (table.propId != 0)
                {
                    var entId = table.propId;
                    var pt = LoadTables.GetInstance().GetValue<PropTable>(entId);
                    if (!string.IsNullOrEmpty(pt.boxEffectName))
                    {
                        UIUtility.Instance.AddBossBoxEffect(go, pt.boxEffectName,pt.Quality);
                    }
                    var boxTrans = go.transform.GetChild(0);
                    var spriteGo = boxTrans.Find("GameObject");
                    if (spriteGo != null && spriteGo.childCount > 0)
                    {
                        TextMesh sptMesh = spriteGo.GetChild(0).GetComponent<TextMesh>();
                        if (sptMesh != null)
                        {
                            sptMesh.text = "1";
                        }
                    }
                }

                // Plays the gold count on the first child named "sz_jb" under the prefab's first
                // grandchild and stops searching there.
                if (table.goldCount > 0)
                {
                    var dd = go.transform.GetChild(0).GetChild(0);
                    for (int i = 0; i < dd.childCount; i++)
                    {
                        if (dd.GetChild(i).name == "sz_jb")
                        {
                            dd.GetChild(i).gameObject.GetComponent<ShowGoldNumber>().Play(table.goldCount);
                            break;
                        }
                    }
                }

                FishingUtility.PlayAudio(table.goldAudio);
            });

            SetTouchable(false, "play goldEffectName start");
            Timers.inst.Add(2, 1, delegate (object param)
            {
                visible = true;
                ExeNextGuide(null);
                SetTouchable(true, "play goldEffectName end");
            });
            return;
        }
        // Fish rows are handed to the battle UI and the popup closes.
        if (table.fishKindID != 0)
        {
            GuideFishingBattleUI.Instance.ExeGuideDialogue(table.ID);
            close();
            return;
        }
        // Pictures play one after another and then lead into PlayIntro; rows without pictures go
        // straight to the intro.
        if (table.pics.Count > 0)
        {
            PlayPic(0);
        }
        else
        {
            PlayIntro();
        }
        if (table.skillID != 0)
        {
            GuideFishingBattleUI.Instance.ExeGuideDialogue(table.ID);
            close();
            return;
        }
        if (table.UIName != string.Empty)
        {
            // The named form must already be open, because its contentPane is read directly. The
            // overlay is rebuilt around the named component and the popup closes.
            GObject _gobj = FishingUtility.GetFGuiChild(UIManager.Instance.GetBaseUIForm(table.UIName).contentPane, table.componentName);
            ClearGuideLayer();
            LoadGuideLayer(_gobj, table);
            close();
            return;
        }
        // Row 102 is handed to the battle UI while the popup stays open.
        if (table.ID == 102)
        {
            GuideFishingBattleUI.Instance.ExeGuideDialogue(102);
            return;
        }
        // Blocks input, closes the popup and shows the hulu; after 1 s input is enabled again.
        if (table.huluID2 != 0)
        {
            SetTouchable(false);
            close();
            GuideFishingBattleUI.Instance.ShowHulu2();

            Timers.inst.Add(1, 1, delegate (object param)
            {

                SetTouchable(true);
            });

        }
    }

    /// <summary>
    /// Input stays blocked while picture idx fades in over 1.5 s. The name must be a key in
    /// m_picInfos or the indexer throws.
    /// </summary>
    void PlayPic(int idx)
    {
        SetTouchable(false);
        Debug.Log("table.pics[idx]: " + table.pics[idx]);
        GObject pic = m_picInfos[table.pics[idx]];
        pic.visible = true;
        pic.alpha = 0f;

        // The lambda captures idx, and OnPicComplete increments that captured variable by ref.
        // With 2 pictures: PlayPic(0), then idx becomes 1 and PlayPic(1) runs, then idx becomes 2,
        // which equals Count, so PlayIntro runs. Shown pictures stay visible.
        pic.TweenFade(1f, 1.5f).OnComplete(() =>
        {
            OnPicComplete(ref idx);
        });
    }

    /// <summary>
    /// Always returns null; the caller ignores the result.
    /// </summary>
    TweenCallback OnPicComplete(ref int idx)
    {
        idx++;
        if (idx == table.pics.Count)
        {
            PlayIntro();
        }
        else
        {
            PlayPic(idx);
        }
        return null;
    }

    /// <summary>
    /// Uses the first non-empty source: icon (role portrait plus indented content), then middleIcon
    /// (centred talk image), then blackscreenContent; with none of them it hides the intro and
    /// restores touch. The background shows only when isShowBg is 1.
    /// </summary>
    void PlayIntro()
    {
        bg.visible = table.isShowBg == 1;
        if (table.icon != string.Empty)
        {
            interroLeader.url = string.Format("ui://HuluUi/{0}", table.icon);

            interroTF.text = "        " + table.content;
            IntroTween();
        }
        else if (table.middleIcon != string.Empty)
        {
            SetTouchable(false);
            talkTF.text = table.middleContent;
            talkLoader.visible = true;
            talkLoader.url = string.Format("ui://HuluUi/{0}", table.middleIcon);

            talkLoader.alpha = 0f;
            talkLoader.TweenFade(1f, 1.5f);
            IntroTween();
        }
        else if (table.blackscreenContent != null && table.blackscreenContent != string.Empty)
        {
            tip_text.visible = true;
            questionTF.text = table.blackscreenContent;
        }
        else
        {
            intro.visible = false;
            SetTouchable(true);
        }
    }

    void OnIntroComplete()
    {
        IntroTween();
    }

    /// <summary>
    /// Fades the intro container in over 1.5 s with input blocked; OnIntroCompleteEx restores input
    /// when the fade ends.
    /// </summary>
    void IntroTween()
    {
        SetTouchable(false);
        intro.visible = true;
        intro.alpha = 0f;

        intro.TweenFade(1f, 1.5f).OnComplete(
            () =>
            {
                OnIntroCompleteEx();
            });
    }

    void OnIntroCompleteEx()
    {
        SetTouchable(true);
    }

    /// <summary>
    /// Closes through UIManager, allows guide firing again, then runs prexGuideEnd once and clears
    /// it.
    /// </summary>
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("TriggerGuideUI");
        GuideFiredBullets.canFire = true;
        if (prexGuideEnd != null)
        {
            prexGuideEnd();
            prexGuideEnd = null;
        }
    }

    /// <summary>
    /// Clearing the table makes late clicks or timer calls to ExeNextGuide and Refresh return
    /// without acting.
    /// </summary>
    protected override void OnFormHidden()
    {
        table = null;
        Reset();
    }
}

/// <summary>
/// Argument that OnGuideLayerContinue passes when it opens a guide row's target form;
/// triggerGuideID carries that row's ID.
/// </summary>
public class TriggerGuideComponent
{
    public const string GUIDE_COMPONENT_NAME = "TriggerGuideComponent";
    public int triggerGuideID = 0;
}
