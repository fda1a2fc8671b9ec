/*
 * Runs the new-player guide with two parts: a popup dialogue form that steps through
 * GuideDialogueTable rows by ID, and a static overlay on GRoot that frames a target area with an
 * arrow and edge effects. showDialog reads the row at curDialogID and shows its speaker, props,
 * background and video. It saves any progress checkpoint, then either hands off to another UI
 * form, locks onto a fish through the overlay, or waits for a click to show the next row. The
 * overlay state (guideLayer, winTweener, nextDialogID, isGuideLayerCanClick) is static and shared.
 * InintGuideLayer must create the overlay before SetGuideLayer uses it, and ClearGuideLayer
 * removes it. A short timer must run out before clicks can advance the dialogue.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

//新手引导对话
public class GuideDialogueUI : BaseUIForm
{

    private static GuideDialogueUI instance;
    public static GComponent guideLayer;
    public static Tweener winTweener;

    /// <summary>
    /// All three arrays are indexed by guideTable.arrowDir (0 to 3); in SetGuideLayer, the entries
    /// of rectName and effectPath at the same index are used together.
    /// </summary>
    private static readonly string[] arrowName = new string[] { "left", "up", "right", "down" };
    private static readonly string[] rectName = new string[] { "right_rect", "up_rect", "left_rect", "down_rect" };
    private static readonly string[] effectPath = new string[] {
        "Prefabs_Effect/others_xsyd_z",
        "Prefabs_Effect/others_xsyd_s",
        "Prefabs_Effect/others_xsyd_y",
        "Prefabs_Effect/others_xsyd_x"
    };
    /// <summary>
    /// False while the overlay window is tweening into place; TweenComplete sets it to true so
    /// OnClickGuideLayer can react.
    /// </summary>
    public static bool isGuideLayerCanClick;
    /// <summary>
    /// -1 means the overlay has no follow-up row; SetGuideLayer writes it and OnClickGuideLayer
    /// reads it.
    /// </summary>
    private static int nextDialogID = -1;
    /// <summary>
    /// Index 0 is the left speaker panel and index 1 the right; showNextDialog picks one by the
    /// row's direction.
    /// </summary>
    private GuideDialogueCom[] gdCom = new GuideDialogueCom[] { new GuideDialogueCom(), new GuideDialogueCom() };
    private GObject tips;
    private GObject gO1;
    private GLoader gLoader1;
    private GTextField gText1;
    private GObject gO2;
    private GLoader gLoader2;
    private GTextField gText2;
    private GLoader gLoader3;
    private GTextField gText3;
    /// <summary>
    /// ID of the next row showDialog will read; it is post-incremented there, so following rows use
    /// consecutive IDs.
    /// </summary>
    private int curDialogID;
    private bool timerStart;
    private MyTimer timer;
    private MyTimer tipTimer;
    private GuideDialogueTable curGuide;
    /// <summary>
    /// Set when the shown row has nextID -1, so the next showDialog call closes the form instead of
    /// reading another row.
    /// </summary>
    private bool isLast;
    private TypingEffect typingEffect;
    /// <summary>
    /// Skips the rest of the guide: only while progress is below 999, it removes the overlay, sets
    /// progress to 999 and sends that point to the server; once at 999, later calls do nothing.
    /// </summary>
    public static void IgnoreGuide()
    {
        if (FishingUtility.guideProgress < 999)
        {
            ClearGuideLayer();

            FishingUtility.guideProgress = 999;
            Singleton<HttpHelper>.Instance.requestSaveNewbieGuideMsg<string>(
                "InterfaceQpApi/NewbieGuide/GuideSavePoint.aspx", saveGuideMsg
                , new string[] { MainUI.LoginMsg.dwUserID.ToString(), FishingUtility.guideProgress.ToString() }
            );
        }
    }
    public static GuideDialogueUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideDialogueUI();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    /// <summary>
    /// Measures targetObj in guideLayer's coordinates so the framing window lands exactly over it
    /// on screen; the layer must exist before TransformRect, hence InintGuideLayer first.
    /// </summary>
    public static void LoadGuideLayer(GObject targetObj, GuideDialogueTable guideTable)
    {
        Debug.Log("LoadGuideLayer obj, GuideDialogueTable.ID: " + targetObj + " " + guideTable.ID);
        InintGuideLayer();
        Rect wp = targetObj.TransformRect(new Rect(0, 0, targetObj.width, targetObj.height), guideLayer);
        SetGuideLayer(wp.size.x, wp.size.y, wp.position, guideTable);
    }
    public static void LoadGuideLayer(float targetWidth, float targetHeight, Vector2 targetPos, GuideDialogueTable guideTable)
    {
        InintGuideLayer();
        SetGuideLayer(targetWidth, targetHeight, targetPos, guideTable);
    }
    /// <summary>
    /// Does nothing when no layer exists; Kill(false) stops the tween without jumping to its end,
    /// so TweenComplete is not invoked by the kill.
    /// </summary>
    public static void ClearGuideLayer()
    {
        if (guideLayer != null)
        {
            winTweener.Kill(false);
            GRoot.inst.RemoveChild(guideLayer, true);
            guideLayer = null;
        }
    }
    /// <summary>
    /// Creates the overlay only once; the size relation keeps it matching GRoot when the screen
    /// size changes.
    /// </summary>
    private static void InintGuideLayer()
    {
        if (guideLayer == null)
        {
            guideLayer = UIPackage.CreateObject("GuidePackage", "GuideLayer").asCom;
            guideLayer.SetSize(GRoot.inst.width, GRoot.inst.height);
            guideLayer.AddRelation(GRoot.inst, RelationType.Size);
            GRoot.inst.AddChild(guideLayer);
            guideLayer.GetChild("bt_continue").onClick.Set(OnClickGuideLayer);
        }
    }
    /// <summary>
    /// Needs guideLayer to exist. It blocks all touch input until the window tween ends; size and
    /// position are truncated to whole pixels.
    /// </summary>
    public static void SetGuideLayer(float width, float height, Vector2 targetPos, GuideDialogueTable guideTable)
    {
        isGuideLayerCanClick = false;
        GRoot.inst.touchable = false;
        GObject window = guideLayer.GetChild("window");
        window.size = new Vector2((float)(int)width, (float)(int)height);
        winTweener = window.TweenMove(new Vector2((float)(int)targetPos.x, (float)(int)targetPos.y), 0.5f).OnComplete(TweenComplete);
        // Shows the rects whose index parity differs from the arrow's, e.g. arrowDir 1 gives a =
        // 1, so rects 0 and 2 get effects and rects 1 and 3 are hidden.
        int a = guideTable.arrowDir % 2;
        for (int i = 0; i < arrowName.Length; i++)
        {
            GObject a1 = guideLayer.GetChild(arrowName[i]);
            a1.visible = false;
            // Only the arrow matching arrowDir is shown, faded in over 0.5s with the row's
            // arrowContent; a value outside 0 to 3 shows no arrow.
            if (i == guideTable.arrowDir)
            {
                a1.visible = true;
                a1.alpha = 0f;
                a1.TweenFade(1f, 0.5f);
                a1.asCom.GetChild("tip_word").asTextField.text = guideTable.arrowContent;
            }
            GGraph gGraph = guideLayer.GetChild(rectName[i]).asGraph;
            if (i % 2 != a)
            {
                gGraph.visible = true;
                UIUtility.Instance.PlayEffect(effectPath[i], gGraph, new Vector3(0, 0, 1000), Vector3.one, Vector3.zero, false, true);
            }
            else
            {
                gGraph.visible = false;
            }
        }
        nextDialogID = guideTable.nextID;
        // With no follow-up row the continue button is hidden, so the overlay waits for other code
        // to clear it.
        guideLayer.GetChild("bt_continue").visible = guideTable.nextID == -1 ? false : true;
    }
    private static void TweenComplete()
    {
        isGuideLayerCanClick = true;
        GRoot.inst.touchable = true;
    }
    /// <summary>
    /// Ignored until the tween has finished or when there is no next row. A row naming a form opens
    /// that form with a GuideComponent, or tells an existing form to run the row. A row with a
    /// speaker direction clears the overlay and reopens this dialogue at that ID. Any other row
    /// leaves the overlay in place.
    /// </summary>
    private static void OnClickGuideLayer(EventContext context)
    {
        if (isGuideLayerCanClick && nextDialogID != -1)
        {
            GuideDialogueTable guideTable = LoadTables.GetInstance().GetValue<GuideDialogueTable>(nextDialogID);
            if (guideTable.UIName != string.Empty)
            {
                BaseUIForm baseUIF = UIManager.Instance.GetBaseUIForm(guideTable.UIName);
                if (baseUIF == null)
                {
                    UIManager.Instance.ShowUIForms(guideTable.UIName, new GuideComponent { guideDialogueID = guideTable.ID });
                }
                else
                {
                    baseUIF.ExeGuideDialogue(guideTable.ID);
                }
            }
            else if (guideTable.direction != -1)
            {
                ClearGuideLayer();
                UIManager.Instance.ShowUIForms("GuideDialogueUI", nextDialogID);
            }
        }
    }
    /// <summary>
    /// The first argument is the starting dialogue ID and must be an int; with no arguments the
    /// previous curDialogID is kept.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            curDialogID = (int)arvgs[0];
        }
        Debug.Log("GuideDialogueUI SetData _curDialogID: " + curDialogID);
    }
    /// <summary>
    /// Caches every child used later; the tips and both speaker panels start hidden until
    /// showDialog fills them.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("GuidePackage", "Dialogue_guide").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        tips = contentPane.GetChild("tips");
        gO1 = contentPane.GetChild("icon_tips");
        gO2 = contentPane.GetChild("icon_tips2");
        gLoader1 = contentPane.GetChild("icon").asLoader;
        gText1 = contentPane.GetChild("box_tips").asCom.GetChild("tip_word").asTextField;
        gLoader2 = contentPane.GetChild("icon2").asLoader;
        gText2 = contentPane.GetChild("box_tips2").asCom.GetChild("tip_word").asTextField;
        gLoader3 = contentPane.GetChild("icon3").asLoader;
        gText3 = contentPane.GetChild("box_tips3").asCom.GetChild("tip_word").asTextField;

        gdCom[0].all = contentPane.GetChild("Left_Obj");
        gdCom[0].icon = contentPane.GetChild("Role_left").asLoader;
        gdCom[0].name = contentPane.GetChild("name_Left").asTextField;
        gdCom[0].content = contentPane.GetChild("Content_Left").asTextField;
        gdCom[1].all = contentPane.GetChild("Right_Obj");
        gdCom[1].icon = contentPane.GetChild("Role_right").asLoader;
        gdCom[1].name = contentPane.GetChild("name_Right").asTextField;
        gdCom[1].content = contentPane.GetChild("Content_Right").asTextField;
        tips.visible = false;
        gdCom[0].all.visible = false;
        gdCom[1].all.visible = false;
        // Set replaces any earlier click handler instead of adding a second one.
        contentPane.onClick.Set(OnContentPaneClick);
    }
    /// <summary>
    /// Each time the form appears it clears the last-row flag, starts the click gate and shows the
    /// row at curDialogID.
    /// </summary>
    protected override void LoadTween()
    {
        base.LoadTween();
        isLast = false;
        begingTimer();
        showDialog();
    }
    /// <summary>
    /// Detaches both timers' end handlers so timers that are still running cannot call into this
    /// form. Clearing curGuide makes the next speaker row go through the 0.5s tip delay again.
    /// </summary>
    protected override void ClearForm()
    {
        if (tipTimer != null)
            tipTimer.OnEnd -= StartNextTipTimer;
        if (timer != null)
            timer.OnEnd -= StartNextDialog;

        isLast = false;
        tips.visible = false;
        curGuide = null;
        AudioManager.Instance.uiEffect.Stop();
    }
    /// <summary>
    /// Builds a new timer each call; when it ends, StartNextDialog sets timerStart so
    /// OnContentPaneClick may advance.
    /// </summary>
    private void begingTimer()
    {
        timer = new MyTimer(0.01f, 1);
        timer.OnEnd += StartNextDialog;
        timer.Start();
    }
    private void StartNextDialog()
    {
        timerStart = true;
        timer.Reset();
    }
    /// <summary>
    /// Clicks that arrive before the click-gate timer has ended are dropped.
    /// </summary>
    private void OnContentPaneClick(EventContext context)
    {
        if (timerStart)
        {
            showDialog();
        }
    }
    private void showDialog()
    {
        AudioManager.Instance.uiEffect.Stop();
        // After the final row the form closes; if the guide is finished (progress at least 999),
        // the server is asked about the nickname, and a code of 0 opens ChangeNickname.
        if (isLast)
        {
            //和gdt最后一句对话
            UIManager.Instance.CloseOrReturnUIForms("GuideDialogueUI");
            if (FishingUtility.guideProgress >= 999)
            {
                Singleton<HttpHelper>.Instance.requestUIDTime<string>("InterfaceQpApi/User/UserCheckUpdatedNickName.aspx",
                       delegate (HttpConvert _convert)
                       {
                           if (_convert.code == 0)//沒改過的舊版
                           {
                               UIManager.Instance.ShowUIForms("ChangeNickname");
                           }
                       },
                       MainUI.LoginMsg.dwUserID.ToString()
                );
            }
            return;
        }
        // Hides both speakers and all backgrounds first, so only what this row asks for is shown.
        gdCom[0].all.visible = false;
        gdCom[1].all.visible = false;
        contentPane.GetChild("bg1").visible = false;
        contentPane.GetChild("bg2").visible = false;
        contentPane.GetChild("bg3").visible = false;

        // Reads and then increments, e.g. curDialogID 1001 shows row 1001 and leaves 1002 for the
        // next call.
        GuideDialogueTable dg = LoadTables.GetInstance().GetValue<GuideDialogueTable>(curDialogID++);
        // Direction -1 means no speaker. The first speaker row after curGuide is cleared appears
        // after a 0.5s tip timer; later ones appear at once.
        if (dg.direction != -1)
        {
            if (curGuide != null)
            {
                showNextDialog(dg);
            }
            else
            {
                curGuide = dg;
                tipTimer = new MyTimer(0.5f, 1);
                tipTimer.OnEnd += StartNextTipTimer;
                tipTimer.Start();
            }
        }
        // The background field names a child of contentPane, which is made visible.
        if (dg.background != string.Empty)
        {
            contentPane.GetChild(dg.background).visible = true;
        }
        gO1.visible = gO2.visible = false;
        // One prop uses the single icon panel and two props use the paired panel; any other count
        // shows none. dropPropDesc is read by the same index as dropProp.
        if (dg.dropProp.Count == 1)
        {
            gO1.visible = true;
            PropTable tip1PropTable = LoadTables.GetInstance().GetValue<PropTable>(dg.dropProp[0]);
            gLoader1.url = string.Format("ui://HuluUi/{0}", tip1PropTable.Pic);
            gText1.text = dg.dropPropDesc[0];
        }
        else if (dg.dropProp.Count == 2)
        {
            gO2.visible = true;
            PropTable tip2PropTable = LoadTables.GetInstance().GetValue<PropTable>(dg.dropProp[0]);
            gLoader2.url = string.Format("ui://HuluUi/{0}", tip2PropTable.Pic);
            gText2.text = dg.dropPropDesc[0];
            PropTable tip3PropTable = LoadTables.GetInstance().GetValue<PropTable>(dg.dropProp[1]);
            gLoader3.url = string.Format("ui://HuluUi/{0}", tip3PropTable.Pic);
            gText3.text = dg.dropPropDesc[1];
        }


        if (dg.videoName != string.Empty)
        {
            GameObject.Find("Plane").GetComponent<LoadMp4>().PlayVideo(dg.videoName);
        }

        // -1 means the row is not a checkpoint; otherwise the progress is sent to the server and
        // also stored locally.
        if (dg.progress != -1)
        {
            Singleton<HttpHelper>.Instance.requestSaveNewbieGuideMsg<SaveNewbieGuideMsg>(
                "InterfaceQpApi/NewbieGuide/GuideSavePoint.aspx", saveGuideMsg
                , new string[] { MainUI.LoginMsg.dwUserID.ToString(), dg.progress.ToString() }
            );
            FishingUtility.guideProgress = dg.progress;
        }

        // Shows the hulu and sets the guide skill, then blocks input for 1.5s before setting
        // progress to nextID and running that row; the row is copied to param for the closure.
        if (dg.huluID != 0)
        {
            GuideDialogueTable param = dg;
            GuideFishingBattleUI.Instance.ShowHulu(dg.huluID);
            GuideFiredBullets.skillID = param.skillID;
            GRoot.inst.touchable = false;
            Timers.inst.Add(1.5f, 1, delegate (object param2)
            {
                GRoot.inst.touchable = true;
                FishingUtility.guideProgress = param.nextID;
                ExeGuideDialogue(param.nextID);
            });
        }

        // Closes the dialogue and frames the fish with the overlay at 9 times its renderer bounds,
        // centered on its screen point, e.g. bounds 0.5 by 0.4 give a 4.5 by 3.6 window placed at
        // scPos minus 2.25 and 1.8.
        if (dg.lockFishUID != -1)
        {
            UIManager.Instance.CloseOrReturnUIForms("GuideDialogueUI");

            FishProp tFishPropTmp = Singleton<SingletonListMgr<FishProp>>.Instance.GetItem(dg.lockFishUID.ToString());

            Vector3 scPos = FishingUtility.GetFGuiScreenPos(tFishPropTmp.fishGo.transform.position);

            SkinnedMeshRenderer renderer = tFishPropTmp.fishGo.GetComponentInChildren<SkinnedMeshRenderer>();
            float targetWidth = renderer.bounds.size.x * 9f;
            float targetHeight = renderer.bounds.size.y * 9f;

            LoadGuideLayer(targetWidth, targetHeight, new Vector2(scPos.x - targetWidth / 2, scPos.y - targetHeight / 2), dg);
        }
        else
        {
            // In the normal path the click gate restarts and the last-row flag follows nextID. A
            // UIName hands control to that form, either a new one carrying the row ID or an
            // existing one told to run it.
            timerStart = false;
            begingTimer();
            isLast = dg.nextID == -1;
            if (dg.UIName != string.Empty)
            {
                UIManager.Instance.CloseOrReturnUIForms("GuideDialogueUI");
                BaseUIForm baseUIForm = UIManager.Instance.GetBaseUIForm(dg.UIName);
                if (baseUIForm == null)
                {
                    UIManager.Instance.ShowUIForms(dg.UIName, new GuideComponent { guideDialogueID = dg.ID });
                }
                else
                {
                    baseUIForm.ExeGuideDialogue(dg.ID);
                }
            }
        }
    }
    public static void saveGuideMsg(HttpConvert _convert)
    {
        Debug.Log("保存引导进度返回：" + _convert.msg);
    }
    /// <summary>
    /// Runs when the tip timer ends: it shows the stored speaker row and the tips, then resets the
    /// timer.
    /// </summary>
    private void StartNextTipTimer()
    {
        showNextDialog(curGuide);
        tips.visible = true;
        tipTimer.Reset();
    }
    /// <summary>
    /// The row's direction indexes gdCom, so 0 fills the left panel and 1 the right.
    /// </summary>
    private void showNextDialog(GuideDialogueTable dg)
    {
        GuideDialogueCom a = gdCom[dg.direction];
        a.all.visible = true;
        a.icon.url = string.Format("ui://HuluUi/{0}", dg.icon);
        a.name.text = dg.roleName;
        a.content.text = dg.content;
        AudioManager.Instance.PlayEffect(dg.sound, false);
    }
    /// <summary>
    /// Advances the typing effect once per call and unregisters itself from Timers once Print
    /// returns false.
    /// </summary>
    private void update(object param)
    {
        if (!typingEffect.Print())
            Timers.inst.Remove(update);
    }
    /// <summary>
    /// Jumps an already open form to another row: it detaches the old timers, sets the ID, restarts
    /// the click gate and shows that row.
    /// </summary>
    public override void ExeGuideDialogue(int dialogueID)
    {
        base.ExeGuideDialogue(dialogueID);
        ClearForm();
        curDialogID = dialogueID;
        begingTimer();
        showDialog();
    }
}
/// <summary>
/// Holds the parts of one speaker panel: the whole group, the portrait, the name and the line of
/// speech.
/// </summary>
public class GuideDialogueCom
{
    public GObject all;
    public GLoader icon;
    public GTextField name;
    public GTextField content;
}
/// <summary>
/// Passed to ShowUIForms so the opened form knows which dialogue row to run.
/// </summary>
public class GuideComponent
{
    public const string GUIDE_COMPONENT_NAME = "GuideComponent";
    public int guideDialogueID;
}
//新手引导对话 End
