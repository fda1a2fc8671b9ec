/*
 * Chapter map screen. SetData records the level just played, the chapter to view and the stars
 * earned; OnFormShown refreshes stamina and fetches the player's gate records, then Refresh
 * rebuilds the level list, the star total and the box rewards for the selected chapter and type.
 * PlayStars compares the new records with those kept from before the fetch and animates only the
 * stars gained. The prev and next buttons and the type controller change the chapter or type and
 * call Refresh again.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 闯关的章节地图：一章（普通或精英）的关卡按 GroupList_GateTable 排开，玩家的关卡记录（Gate）决定解锁和星数，
/// 章节宝箱按本章总星数领取。打完一关回来时，新得的星飞向宝箱。
/// </summary>
public class ChapterInfo : BaseUIForm
{
    /// <summary>
    /// 飞向宝箱的三颗星（CheckPoint.playAct 用）
    /// </summary>
    public List<GObject> starActs = new List<GObject>();
    /// <summary>
    /// 星星飞行时挡住点击
    /// </summary>
    public GObject Mask;

    GTextField title;
    StrengthContent strength;
    GList pointList;
    GList rewardList;
    GObject prev;
    GObject next;
    Controller typeCtrl;

    int chapterId;
    int maxChapter;
    int stars;
    List<GroupList_GateTable> groups = new List<GroupList_GateTable>();
    Dictionary<int, Gate> gates = new Dictionary<int, Gate>();
    List<ChapterRewardInfo> rewards = new List<ChapterRewardInfo>();

    /// <summary>
    /// Set by SetData and cleared by PlayStars, so the star flight plays once per played level.
    /// </summary>
    object playedGroup;
    int playedStar;

    static ChapterInfo instance;

    public static ChapterInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChapterInfo();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }

    /// <summary>
    /// arvgs[0] 刚打完的关卡（GroupList_GateTable，null 为没有），arvgs[1] 要看的章节（0 为刚打完的那章，
    /// 没有则为最新解锁的一章），arvgs[2] 刚打完那关得的星数。不带参数时停在原来的章节。
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Fewer than three arguments leave chapterId and the played level as they were.
        if (arvgs.Length > 2)
        {
            playedGroup = arvgs[0];
            chapterId = (int)arvgs[1];
            playedStar = (int)arvgs[2];
            // Example: arguments (a level of chapter 2, 0, 3) view chapter 2 with 3 stars played.
            if (chapterId == 0 && playedGroup != null)
            {
                chapterId = ((GroupList_GateTable)playedGroup).ChapterId;
            }
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ChapterPackage", "ChapterInfo").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        title = contentPane.GetChild("title").asTextField;
        strength = (StrengthContent)contentPane.GetChild("strength");
        pointList = contentPane.GetChild("pointList").asList;
        pointList.itemRenderer = RenderPoint;
        rewardList = contentPane.GetChild("rewardList").asList;
        rewardList.itemRenderer = RenderReward;
        for (int i = 1; i <= 3; i++)
        {
            GObject star = contentPane.GetChild("starAct" + i);
            star.visible = false;
            starActs.Add(star);
        }
        Mask = contentPane.GetChild("mask");
        Mask.visible = false;
        prev = contentPane.GetChild("prev");
        // Refresh hides prev and next at the ends, which keeps chapterId within 1..maxChapter.
        prev.onClick.Set(() => { chapterId--; Refresh(); });
        next = contentPane.GetChild("next");
        next.onClick.Set(() => { chapterId++; Refresh(); });
        // 0 普通关卡（groupType 1），1 精英关卡（groupType 2）
        typeCtrl = contentPane.GetController("type");
        typeCtrl.onChanged.Set(Refresh);
        contentPane.GetChild("close").onClick.Set(close);
        // maxChapter is the largest ChapterId in the table, found once at init.
        foreach (var pair in LoadTables.GetInstance().GetDict<GroupList_GateTable>())
        {
            GroupList_GateTable group = (GroupList_GateTable)pair.Value;
            if (group.ChapterId > maxChapter)
            {
                maxChapter = group.ChapterId;
            }
        }
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        RefreshStrength();
        // Keeps the current records so PlayStars can compare against them after the new list
        // replaces gates.
        Dictionary<int, Gate> oldGates = gates;
        Singleton<HttpHelper>.Instance.requestUID<List<Gate>>("InterfaceQpApi/Gate/GateList.aspx", result =>
        {
            // On a failed request the previous records and view stay as they were.
            if (result.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(result.msg);
                return;
            }
            gates = new Dictionary<int, Gate>();
            // newest starts at 1 and rises to the highest chapter holding a normal (GroupType 1)
            // record; elite records do not count.
            int newest = 1;
            foreach (Gate gate in (List<Gate>)result.data ?? new List<Gate>())
            {
                gates[gate.GateId] = gate;
                int id = LoadTables.GetInstance().GetValue<GroupList_GateTable>(gate.GateId).ChapterId;
                if (gate.GroupType == 1 && id > newest)
                {
                    newest = id;
                }
            }
            // Only a chapterId of 0, meaning no played level and no chosen chapter, is replaced by
            // newest.
            if (chapterId == 0)
            {
                chapterId = newest;
            }
            if (playedGroup != null)
            {
                // Shows the played level's type; the controller index is groupType minus 1.
                typeCtrl.selectedIndex = ((GroupList_GateTable)playedGroup).groupType - 1;
            }
            Refresh();
            PlayStars(oldGates);
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    void Refresh()
    {
        int groupType = typeCtrl.selectedIndex + 1;
        groups.Clear();
        // stars sums GateLevel over every level of this chapter and type that has a record; levels
        // without one add 0.
        stars = 0;
        foreach (var pair in LoadTables.GetInstance().GetDict<GroupList_GateTable>())
        {
            GroupList_GateTable group = (GroupList_GateTable)pair.Value;
            if (group.ChapterId == chapterId && group.groupType == groupType)
            {
                groups.Add(group);
                Gate gate;
                if (gates.TryGetValue(group.groupid, out gate))
                {
                    stars += gate.GateLevel;
                }
            }
        }
        // Orders the levels by their group field, ascending.
        groups.Sort((a, b) => a.group - b.group);
        title.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(2102).msg, chapterId);
        prev.visible = chapterId > 1;
        next.visible = chapterId < maxChapter;
        pointList.numItems = groups.Count;
        // Box rewards load asynchronously, so rewardList keeps its previous boxes until the reply
        // arrives; a failed or empty reply leaves no boxes.
        Singleton<HttpHelper>.Instance.CommonRequest<List<ChapterRewardInfo>>("InterfaceQpApi/Gate/GateTreasureBoxList.aspx", result =>
        {
            rewards = result.code == 0 && result.data != null ? (List<ChapterRewardInfo>)result.data : new List<ChapterRewardInfo>();
            rewardList.numItems = rewards.Count;
        }, new List<string> { "chapterId", "chapterType" }, new List<object> { chapterId, groupType }, null, MainUI.LoginMsg.dwUserID);
    }

    void RenderPoint(int index, GObject item)
    {
        Gate gate;
        // gate stays null for a level with no record, and CheckPoint receives that null.
        gates.TryGetValue(groups[index].groupid, out gate);
        ((CheckPoint)item).SetData(gate, groups[index], null);
    }

    void RenderReward(int index, GObject item)
    {
        ((ChapterReward)item).SetData(stars, rewards[index]);
    }

    /// <summary>
    /// 刚打完的关卡比原来多得的星，从关卡飞向还没达到的第一个宝箱（都达到了就是最后一个）。
    /// </summary>
    void PlayStars(Dictionary<int, Gate> oldGates)
    {
        if (playedGroup == null)
        {
            return;
        }
        GroupList_GateTable group = (GroupList_GateTable)playedGroup;
        // Cleared before any early return, so a second call does nothing.
        playedGroup = null;
        Gate old;
        // A level with no old record counts as 0 stars before.
        int oldStar = oldGates.TryGetValue(group.groupid, out old) ? old.GateLevel : 0;
        int index = groups.FindIndex(g => g.groupid == group.groupid);
        // Nothing plays when no star was gained, the level is not in this chapter and type, or
        // there are no boxes.
        if (playedStar <= oldStar || index < 0 || rewards.Count == 0)
        {
            return;
        }
        // stars already includes the gain, so stars minus the gain is the old total, and the
        // target is the first box whose Condition exceeds it. Example: old total 8, gain 2 (stars
        // 10), boxes at 6, 9 and 15 pick the box at 9.
        int box = rewards.FindIndex(r => r.Condition > stars - (playedStar - oldStar));
        if (box < 0)
        {
            box = rewards.Count - 1;
        }
        // Mask blocks clicks while the stars fly.
        Mask.visible = true;
        ((CheckPoint)pointList.GetChildAt(index)).playAct(oldStar, playedStar - oldStar, (ChapterReward)rewardList.GetChildAt(box));
    }

    /// <summary>
    /// 体力和下次恢复的倒计时
    /// </summary>
    public void RefreshStrength()
    {
        // On success it also sets MainUI.LoginMsg.lGameHP, which ChapterPanel checks before
        // starting; a failure changes nothing.
        Singleton<HttpHelper>.Instance.requestUID<GameTimeInfo>("InterfaceQpApi/Gate/GameTimeInfo.aspx", result =>
        {
            if (result.code == 0)
            {
                GameTimeInfo info = (GameTimeInfo)result.data;
                MainUI.LoginMsg.lGameHP = info.Strength;
                strength.setValue(info.Strength);
                strength.setTime(info.ETime, info.Interval);
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("ChapterInfo");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ChapterInfo");
    }
}

/// <summary>
/// 体力：当前值、上次恢复的时间戳（秒）和恢复一次的间隔（秒）
/// </summary>
public class GameTimeInfo
{
    public long Strength;
    public long ETime;
    public int Interval;
}
