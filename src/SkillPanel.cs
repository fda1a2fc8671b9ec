/*
 * Shows a popup for one battery skill: its name, description, current rank with effect lines, and
 * either the next rank's effects or a max-level marker. SetData stores the release type and skill
 * before the form opens. OnInit binds the widgets and list renderers. InitData rebuilds every
 * field through SetInitData each time the form is shown. The two effect lists read nowList and
 * nextList, which SetInitData refills before it sets numItems.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class SkillPanel : BaseUIForm
{
    private SkillIcon skillIcon;

    private GTextField skillName;

    private GTextField desc;

    private GList shuxin_now;

    private GList shuxin_next;

    private GTextField rank_now;

    private GTextField rank_next;

    private GObject now_group;

    private GObject next_group;

    private GObject lock_;

    private GObject manji_;

    private GButton closeBtn;

    /// <summary>
    /// Effect lines for the current rank, read by shuxin_now_ItemRender. The list is cleared and
    /// refilled on every open because the same panel instance is reused.
    /// </summary>
    private List<string> nowList = new List<string>();

    private List<string> nextList = new List<string>();

    private SkillDesTable NowDesTable;

    private SkillDesTable NextDesTable;

    private static SkillPanel _instance;

    /// <summary>
    /// Creates the single shared panel on first use and marks it as a popup. Later calls return
    /// that same object, so its fields keep values from the previous showing.
    /// </summary>
    public static SkillPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SkillPanel();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    private SkillReleaseType ReleaseType;

    private BatterySkill CurrentBatterySkill;

    /// <summary>
    /// arvgs[0] must be a SkillReleaseType and arvgs[1] a BatterySkill, or the casts throw. A null
    /// array or a missing entry leaves the earlier values in place.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        if (arvgs == null)
            return;

        if (arvgs.Length > 0)
        {
            ReleaseType = (SkillReleaseType)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            CurrentBatterySkill = (BatterySkill)arvgs[1];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.contentPane = UIPackage.CreateObject("HLTrainPackage", "tips_jineng").asCom;

        UIUtility.Instance.SetUISize(this.contentPane);

        GComponent Content = this.contentPane.GetChild("Content").asCom;

        skillIcon = (SkillIcon)Content.GetChild("skill_icon");
        skillName = Content.GetChild("name").asTextField;
        desc = Content.GetChild("desc").asTextField;

        closeBtn = this.contentPane.GetChild("close").asButton;

        now_group = Content.GetChild("now_group");
        next_group = Content.GetChild("next_group");

        lock_ = Content.GetChild("lock");
        manji_ = Content.GetChild("manji");

        shuxin_now = Content.GetChild("shuxin_now").asList;
        shuxin_next = Content.GetChild("shuxin_next").asList;

        rank_now = Content.GetChild("rank_now").asTextField;
        rank_next = Content.GetChild("rank_next").asTextField;

        closeBtn.onClick.Set(close);

        shuxin_now.itemRenderer = shuxin_now_ItemRender;
        shuxin_next.itemRenderer = shuxin_next_ItemRender;
    }

    protected override void InitData()
    {
        base.InitData();
        SetInitData();
    }

    /// <summary>
    /// The index runs from 0 to numItems - 1, and SetInitData keeps that within nowList.Count.
    /// </summary>
    private void shuxin_now_ItemRender(int index, GObject item)
    {
        item.asCom.GetChild("listword").asTextField.text = nowList[index];
    }

    private void shuxin_next_ItemRender(int index, GObject item)
    {
        item.asCom.GetChild("listword").asTextField.text = nextList[index];
    }

    private void SetInitData()
    {
        // The table is keyed by skill id, so CurrentBatterySkill must be set and its id must be
        // present, or the dictionary indexer below throws.
        Dictionary<int, object> data = LoadTables.GetInstance().GetDict<SkillDesTable>();

        skillIcon.SetItem(ReleaseType, CurrentBatterySkill);

        NowDesTable = (SkillDesTable)data[CurrentBatterySkill.id];

        skillName.text = NowDesTable.skillName;
        desc.text = NowDesTable.skillDes;
        // Wraps string table entry 219 in parentheses and formats it with the level passed through
        // getChinaeseNum.
        rank_now.text = string.Format("(" + LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg + ")", UIUtility.Instance.getChinaeseNum(CurrentBatterySkill.level));

        nowList.Clear();

        // Effect lines are collected in a fixed order, PvE 1 to 3 then PvP 1 to 3, and null or
        // empty ones are skipped. A row with only PvEeffect1 and PvPeffect2 gives two lines.
        if (NowDesTable.PvEeffect1 != null && NowDesTable.PvEeffect1 != string.Empty)
        {
            nowList.Add(NowDesTable.PvEeffect1);
        }

        if (NowDesTable.PvEeffect2 != null && NowDesTable.PvEeffect2 != string.Empty)
        {
            nowList.Add(NowDesTable.PvEeffect2);
        }

        if (NowDesTable.PvEeffect3 != null && NowDesTable.PvEeffect3 != string.Empty)
        {
            nowList.Add(NowDesTable.PvEeffect3);
        }

        if (NowDesTable.PvPeffect1 != null && NowDesTable.PvPeffect1 != string.Empty)
        {
            nowList.Add(NowDesTable.PvPeffect1);
        }

        if (NowDesTable.PvPeffect2 != null && NowDesTable.PvPeffect2 != string.Empty)
        {
            nowList.Add(NowDesTable.PvPeffect2);
        }

        if (NowDesTable.PvPeffect3 != null && NowDesTable.PvPeffect3 != string.Empty)
        {
            nowList.Add(NowDesTable.PvPeffect3);
        }

        // Level 0 means the skill is still locked. The lock marker shows, the current group hides,
        // and the current list gets no items even if nowList was filled.
        lock_.visible = CurrentBatterySkill.level == 0;
        now_group.visible = CurrentBatterySkill.level > 0;

        shuxin_now.numItems = CurrentBatterySkill.level > 0 ? nowList.Count : 0;

        NextDesTable = new SkillDesTable();

        // For a locked skill, the skill's own row supplies the next-rank effects, and rank_next
        // later reads level + 1 = 1.
        if (CurrentBatterySkill.level == 0)
        {
            NextDesTable = NowDesTable;
        }
        else
        {
            // Otherwise the next rank is looked up at id + 1. For id 1005 at level 2, row 1006 is
            // shown as rank 3. If that key is missing, NextDesTable stays the fresh instance made
            // above.
            if (data.ContainsKey(CurrentBatterySkill.id + 1))
            {
                NextDesTable = (SkillDesTable)data[CurrentBatterySkill.id + 1];
            }
        }

        // The max-level marker is chosen when NextDesTable.Equals reports it equal to a new
        // default SkillDesTable. Otherwise nextList is rebuilt in the same order as nowList and
        // the next group shows.
        if (NextDesTable.Equals(new SkillDesTable()))
        {
            manji_.visible = true;
            shuxin_next.numItems = 0;
            next_group.visible = false;
        }
        else
        {
            nextList.Clear();

            if (NextDesTable.PvEeffect1 != null && NextDesTable.PvEeffect1 != string.Empty)
            {
                nextList.Add(NextDesTable.PvEeffect1);
            }

            if (NextDesTable.PvEeffect2 != null && NextDesTable.PvEeffect2 != string.Empty)
            {
                nextList.Add(NextDesTable.PvEeffect2);
            }

            if (NextDesTable.PvEeffect3 != null && NextDesTable.PvEeffect3 != string.Empty)
            {
                nextList.Add(NextDesTable.PvEeffect3);
            }

            if (NextDesTable.PvPeffect1 != null && NextDesTable.PvPeffect1 != string.Empty)
            {
                nextList.Add(NextDesTable.PvPeffect1);
            }

            if (NextDesTable.PvPeffect2 != null && NextDesTable.PvPeffect2 != string.Empty)
            {
                nextList.Add(NextDesTable.PvPeffect2);
            }

            if (NextDesTable.PvPeffect3 != null && NextDesTable.PvPeffect3 != string.Empty)
            {
                nextList.Add(NextDesTable.PvPeffect3);
            }

            manji_.visible = false;
            next_group.visible = true;

            // Set only after nextList is filled, because setting numItems runs
            // shuxin_next_ItemRender for each row.
            shuxin_next.numItems = nextList.Count;
            rank_next.text = string.Format("(" + LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg + ")", UIUtility.Instance.getChinaeseNum(CurrentBatterySkill.level + 1));
        }
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("SkillPanel");
    }

    // 关闭界面
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SkillPanel");
    }
}
