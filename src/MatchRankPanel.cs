/*
 * Shows the ranking rewards of one daily match group as a popup. SetData stores the group id. Each
 * time the form is shown, it requests the match schedule over HTTP with the user id and "2", finds
 * that group, and fills the list. Each row shows the rank band text and its gifts.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The ranking rewards of one daily match group (args[0], its GroupId): each band of ranks with the
/// gifts it wins, read from the daily schedule.
/// </summary>
public class MatchRankPanel : BaseUIForm
{
    private GList list;
    private int groupId;
    private List<MatchReward> rewards = new List<MatchReward>();

    private static MatchRankPanel _instance;
    public static MatchRankPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MatchRankPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // With no arguments, groupId keeps the value from the previous call.
        if (arvgs.Length > 0)
        {
            groupId = (int)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "rank_reward").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        list = content.GetChild("ItemList").asList;
        list.itemRenderer = renderListItem;
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        Singleton<HttpHelper>.Instance.requestGetMatchInfo<MatchData>("InterfaceQpApi/Match/MatchScheduleList.aspx", onSchedule, MainUI.LoginMsg.dwUserID.ToString(), "2");
    }

    void onSchedule(HttpConvert hc)
    {
        // Reset first, so an error or a missing group shows an empty list instead of the previous
        // group's rows.
        rewards = new List<MatchReward>();
        if (hc.code != 0)
        {
            TipsBox.Instance.ShowTipsBox(hc.msg);
        }
        else
        {
            // Find gives null when no group has this id, and the list then stays empty.
            MatchInfo info = ((MatchData)hc.data).GroupList.Find(m => m.GroupId == groupId);
            if (info != null && info.RankingReward != null)
            {
                rewards = info.RankingReward;
            }
        }
        list.numItems = rewards.Count;
    }

    void renderListItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        item.GetChild("rank").text = rewards[index].StrRanking;
        List<string> gifts = new List<string>();
        foreach (Gift gift in rewards[index].GiftList)
        {
            // Each gift is item name, "x", then count; a name N with count 5 gives "Nx5", and the
            // gifts are joined by spaces.
            gifts.Add(LoadTables.GetInstance().GetValue<PropTable>(gift.GiftID).PropName + "x" + gift.GiftNOD);
        }
        item.GetChild("prize").text = string.Join(" ", gifts);
    }

    protected override void OnFormHidden()
    {
        // Hiding removes the form from UIManager rather than only closing it.
        UIManager.Instance.RemoveUIForm(UIName.MatchRankPanel);
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIName.MatchRankPanel);
    }
}
