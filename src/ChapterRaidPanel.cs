/*
 * Popup that sends one-sweep or ten-sweep requests for one gate group and reveals the results row
 * by row. Each reply is merged by gift ID and appended to resultList, with its run count kept at
 * the same index in runCountList. Play then starts a timer that shows one more row per tick until
 * every stored row is visible, and then restores the button text. While rows are being revealed,
 * isPlaying blocks new sweeps and the close button. groupId comes from SetData and is read by
 * OnInit, OnOpen and both sweep handlers.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class ChapterRaidPanel : BaseUIForm {

    GTextField title;
    GList list;
    GButton bt1;
    GButton bt2;
    GGraph effectHua1;
    GGraph effectHua2;
    /// <summary>
    /// True for a single sweep and false for ten; it picks the effect and button Play updates and
    /// the run count stored for the reply.
    /// </summary>
    bool raidOneOrTen;

    /// <summary>
    /// Parallel to runCountList: index i in both lists describes the same row.
    /// </summary>
    List<List<Gift>> resultList = new List<List<Gift>>();
    List<int> runCountList = new List<int>();

    int groupId;
    /// <summary>
    /// Running run number that RendererItem reads and advances while labelling rows; it is reset to
    /// 1 before each re-render.
    /// </summary>
    int playCount = 0;
    /// <summary>
    /// Count of rows already revealed; it is reset only in OnClose, so results from several sweeps
    /// pile up during one opening.
    /// </summary>
    int playIndex;
    bool isPlaying;

    static ChapterRaidPanel instance;

    public static ChapterRaidPanel Instance {
        get {
            if (instance == null) {
                instance = new ChapterRaidPanel {
                    FormMode = UIFormMode.Popup
                };
            }
            return instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // With no arguments the previous groupId is kept.
        if (arvgs.Length > 0) {
            groupId = (int)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ChapterPackage", "clean").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        title = content.GetChild("name").asTextField;
        list = content.GetChild("cleanlist").asList;
        bt1 = content.GetChild("clean1").asButton;
        bt2 = content.GetChild("clean10").asButton;
        effectHua1 = content.GetChild("clean1_seat").asGraph;
        effectHua2 = content.GetChild("clean10_seat").asGraph;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(onClose);

        list.itemRenderer = RendererItem;
        bt1.onClick.Set(OnRaidOne);
        bt2.onClick.Set(OnRaidTen);

        var txt_num1 = bt1.GetChild("num").asTextField;
        var _dataTable = LoadTables.GetInstance().GetValue<GroupList_GateTable>(groupId);
        txt_num1.text = _dataTable.VigorUsage.ToString();
        // The ten-sweep cost is shown as ten times the single cost, the same amount OnRaidTen
        // checks.
        bt2.GetChild("num").asTextField.text = (LoadTables.GetInstance().GetValue<GroupList_GateTable>(groupId).VigorUsage * 10).ToString();

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shaodang_lan", effectHua1, new Vector3(0, 0, 1000),
            f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, true);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shaodang_huang", effectHua2, new Vector3(0, 0, 1000),
            f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, true);

    }

    protected override void OnOpen()
    {
        base.OnOpen();
        effectHua1.visible = false;
        effectHua2.visible = false;
        playCount = 1;
        // Only the visible rows are emptied here; stored results are cleared in OnClose.
        list.numItems = 0;
        title.text = LoadTables.GetInstance().GetValue<GroupList_GateTable>(groupId).Name;
    }

    /// <summary>
    /// 扫荡1次
    /// </summary>
    void OnRaidOne()
    {
        if (isPlaying) {
            return;
        }

        // If stamina is below the gate's cost, the add-stamina prompt opens and no request is
        // sent.
        if (MainUI.LoginMsg.lGameHP < LoadTables.GetInstance().GetValue<GroupList_GateTable>(groupId).VigorUsage) //check体力
        {
            UIUtility.Instance.AddStrength();
            return;
        }

        raidOneOrTen = true;
        Singleton<HttpHelper>.Instance.requestRaid<List<Gift>>("InterfaceQpApi/Gate/ThreeLevelMopUp.aspx",
            OnRequestRaidSuccess,
            MainUI.LoginMsg.dwUserID.ToString(), groupId.ToString(), "1");
    }

    /// <summary>
    /// 扫荡10次
    /// </summary>
    void OnRaidTen()
    {
        if (isPlaying) {
            return;
        }

        if (MainUI.LoginMsg.lGameHP < LoadTables.GetInstance().GetValue<GroupList_GateTable>(groupId).VigorUsage * 10) //check体力
        {
            UIUtility.Instance.AddStrength();
            return;
        }

        raidOneOrTen = false;
        Singleton<HttpHelper>.Instance.requestRaid<List<Gift>>("InterfaceQpApi/Gate/ThreeLevelMopUp.aspx",
            OnRequestRaidSuccess,
            MainUI.LoginMsg.dwUserID.ToString(), groupId.ToString(), "10");
    }

    void OnRequestRaidSuccess(HttpConvert convert)
    {
        if (convert.data != null) {
            // Entries that share a GiftID are summed into the first entry seen, e.g. [A×2, B×1,
            // A×3] becomes A×5 and B×1; that Gift object is changed in place.
            Dictionary<int, Gift> dict = new Dictionary<int, Gift>();
            List<Gift> list = (List<Gift>)convert.data;
            for (int i = 0; i < list.Count; i++) {
                if (dict.ContainsKey(list[i].GiftID)) {
                    dict[list[i].GiftID].GiftNOD += list[i].GiftNOD;
                } else {
                    dict.Add(list[i].GiftID, list[i]);
                }
            }
            // The reply's own list is cleared and refilled with the merged gifts and then stored
            // as one row.
            list.Clear();
            foreach (Gift item in dict.Values) {
                list.Add(item);
            }

            resultList.Add(list);
            runCountList.Add(raidOneOrTen ? 1 : 10);

            Play();
            ChapterPanel.Instance.RefreshHasItem();
        } else {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void Play()
    {
        isPlaying = true;
        effectHua1.visible = raidOneOrTen;
        effectHua2.visible = !raidOneOrTen;
        if (raidOneOrTen) {
            bt1.title = LoadTables.GetInstance().GetValue<Game_StringTable>(207).msg;
        } else {
            bt2.title = LoadTables.GetInstance().GetValue<Game_StringTable>(207).msg;
        }
        // The timer fires about once a second and keeps firing until SchedulePlay removes itself
        // once every row is shown.
        Timers.inst.Add(1, 0, SchedulePlay);

    }

    void SchedulePlay(object o)
    {
        if (playIndex < resultList.Count) {
            // Changing numItems re-renders the rows, and RendererItem advances playCount for each
            // one, so it starts again from 1; e.g. rows of 1, 10 and 1 runs are labelled "1",
            // "2-11" and "12".
            playCount = 1;
            list.numItems = playIndex + 1;
            list.ScrollToView(playIndex);
            playIndex++;
        } else {
            // All rows are visible: hide the effects, unlock the panel, restore the clicked
            // button's title and stop the timer.
            effectHua1.visible = false;
            effectHua2.visible = false;
            isPlaying = false;
            if (raidOneOrTen) {
                bt1.title = LoadTables.GetInstance().GetValue<Game_StringTable>(206).msg;
            } else {
                bt2.title = LoadTables.GetInstance().GetValue<Game_StringTable>(205).msg;
            }
            Timers.inst.Remove(SchedulePlay);
        }
    }

    /// <summary>
    /// A row from a single sweep is treated as a single run and advances the count by 1; a ten-sweep
    /// row is labelled as ten runs, e.g. count 3 gives "3-12" and moves to 13.
    /// </summary>
    public void RendererItem(int index, GObject item)
    {

        string num;
        if (runCountList[index] == 1) {
            num = playCount.ToString();
            playCount++;
        } else {
            num = playCount + "-" + (playCount + 9);
            playCount = playCount + 10;
        }

        ChapterRaidItem raidItem = (ChapterRaidItem)item;
        raidItem.SetData(num, resultList[index]);
    }

    protected override void OnClose()
    {
        // Clearing both lists and playIndex means the next opening starts with no rows.
        resultList.Clear();
        runCountList.Clear();
        playIndex = 0;
        isPlaying = false;
        UIManager.Instance.RemoveUIForm("ChapterRaidPanel");
    }

    void onClose()
    {
        // Closing is ignored until the reveal finishes.
        if (isPlaying) {
            return;
        }
        UIManager.Instance.CloseOrReturnUIForms("ChapterRaidPanel");
    }
}
