/*
 * Lists the daily matches the player can enter and shows the gold ingot and ticket balances. Each
 * time the form is shown it requests the schedule list over HTTP. _cbTem stores the ticket count,
 * sorts the groups and keeps only those also present in MainUI.Instance.dailyMatchItems. Setting
 * numItems then makes the list call renderListItem to bind one DailyMatchRoom row per kept group.
 * Gold updates arrive through a registered CMD_GP_UserAttrUpdate event, and moneyNum is read by
 * the rows to check entry fees.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class DailyMatchPanel : BaseUIForm
{
    #region UI component

    public static DailyMatchPanel _instance;
    public static DailyMatchPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DailyMatchPanel();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "Room_DayRace").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("return").onClick.Set(new EventCallback0(this.close));
        list=contentPane.GetChild("table_day").asList;
        gold=(GoldContent)contentPane.GetChild("gold");
        money=(TicketContent)contentPane.GetChild("ticket");
        list.itemRenderer=this.renderListItem;

        // Keeps the gold display current while the panel exists; getcoins writes the ingot count
        // from each update.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(getcoins);

        this.contentPane.GetChild("help").onClick.Set(new EventCallback0(() =>
        {
            UIManager.Instance.ShowUIForms(UIName.DailyMatchYuanbaoHelpUI);
        }));

    }

    void getcoins(CMD_GP_UserAttrUpdate mm)
    {
        this.gold.setValue(mm.GetGoldIngots());
    }

    protected override void OnFormShown()
    {

        base.OnFormShown();

        // _cbTem receives the reply and fills the list; the gold value is set from the login data.
        Singleton<HttpHelper>.Instance.requestGetMatchInfo<MatchData>("InterfaceQpApi/Match/MatchScheduleList.aspx", _cbTem, new []{ MainUI.LoginMsg.dwUserID.ToString(), "2" });
        gold.setValue(MainUI.LoginMsg.lGoldIngots);
    }
    
    private GList list;
    private GoldContent gold;
    private TicketContent money;
    /// <summary>
    /// Ticket count compared against each row's entry fee; set by both HTTP callbacks.
    /// </summary>
    public long moneyNum;

    public void refreshNum(int id)
    {
        
        Singleton<HttpHelper>.Instance.requestGetItemNum<LuckyLotteryData>("InterfaceQpApi/prop/GetPropNumber.aspx", _cbTem1, new []{MainUI.LoginMsg.dwUserID.ToString(), id.ToString()});
    }
    public void _cbTem1(HttpConvert hh)
    {
        // int.Parse throws if the reply data is not a plain integer.
        int ii=int.Parse(hh.data.ToString());
        moneyNum=ii;
        this.money.setValue(ii);
        
    }

    List<MatchInfo> lst=new List<MatchInfo>();
    void _cbTem(HttpConvert hh)
    {
        lst.Clear();
        MatchData mm= (MatchData)hh.data;
        moneyNum=mm.Ticket;
        this.money.setValue(mm.Ticket);
        List<MatchInfo> lstMM=((MatchData)hh.data).GroupList;
        // Ascending by GroupId, so server order 3,1,2 becomes 1,2,3.
        lstMM.Sort(delegate (MatchInfo x, MatchInfo y)
                {
                    if(x.GroupId>y.GroupId)
                        return 1;
                    else if(x.GroupId<y.GroupId)
                        return -1;
                    else
                        return 0;
                });
        // Keeps only groups that have a matching local item, in sorted order; e.g. server groups
        // 1,2,3 with local items 1 and 3 leave [1,3]. The break stops at the first match, so a
        // group is added at most once.
        for (int i = 0; i < lstMM.Count; i++)
            for(int j=0;j<MainUI.Instance.dailyMatchItems.Count;j++)
            {
                if(lstMM[i].GroupId==MainUI.Instance.dailyMatchItems[j].GroupID)
                {
                    lst.Add(lstMM[i]);
                    break;
                }
            }
        this.list.numItems=lst.Count;
    }
    void renderListItem(int index, GObject obj)
    {
        DailyMatchRoom item = (DailyMatchRoom)obj;
        item.SetData(lst[index]);
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm(UIName.DailyMatchPanel);
    }

    private void close()
    {
            UIManager.Instance.CloseOrReturnUIForms(UIName.DailyMatchPanel);
    }
    #endregion
}
