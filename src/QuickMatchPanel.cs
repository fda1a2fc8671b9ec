using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The quick match rooms of the schedule (args[0], the groups MatchPanel kept): each row shows the
/// room, its entry cost or the free entries left, and signs up on the lobby link once the cannons
/// are picked.
/// </summary>
public class QuickMatchPanel : BaseUIForm
{
    private GList list;
    private List<MatchInfo> matchInfos = new List<MatchInfo>();

    private static QuickMatchPanel _instance;
    public static QuickMatchPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new QuickMatchPanel();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            matchInfos = (List<MatchInfo>)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "Room_quick").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("return").onClick.Set(close);
        contentPane.GetChild("help").onClick.Set(() => UIManager.Instance.ShowUIForms("QuickMatchRule"));
        list = contentPane.GetChild("table_quick").asList;
        list.itemRenderer = renderListItem;
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        list.numItems = matchInfos.Count;
    }

    void renderListItem(int index, GObject obj)
    {
        MatchInfo info = matchInfos[index];
        GComponent item = obj.asCom;
        item.GetChild("Scene").text = info.RoomName;
        // While free entries are left the row counts them; after that it shows the entry cost.
        item.GetChild("free").visible = info.FreeTimesLeft > 0;
        item.GetChild("Num_ticket").text = info.FreeTimesLeft > 0 ? info.FreeTimesLeft.ToString() : info.PropNum + info.PropName;
        item.GetChild("play").onClick.Set(() => signUp(info));
    }

    /// <summary>
    /// The entry is checked as DailyMatchRoom checks it: PropId 9 against gold ingots, 1 against game
    /// gold, only once no free entry is left.
    /// </summary>
    void signUp(MatchInfo info)
    {
        if (info.FreeTimesLeft <= 0 && ((info.PropId == 9 && MainUI.LoginMsg.lGoldIngots < info.PropNum) || (info.PropId == 1 && MainUI.LoginMsg.lGameGold < info.PropNum)))
        {
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(info.PropId).GetChannel, info.PropId, info.PropId == 9 ? 235 : 234, "");
            return;
        }
        MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem group = MainUI.Instance.quickMatchItems.Find(g => g.GroupID == info.GroupId);
        UIManager.Instance.ShowUIForms(UIName.SelectBattery, 1, 0);
        SelectBattery.Instance.SetCallBack(() =>
        {
            MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest((ushort)info.GroupId, (byte)group.match.EntryItem, true, SelectBattery.Instance.SelectCannons());
        });
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("QuickMatchPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("QuickMatchPanel");
    }
}
