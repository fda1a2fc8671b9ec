/*
 * One row of the daily match list. SetData binds a MatchInfo, finds the group item with the same
 * id in MainUI.Instance.dailyMatchItems for fees, power limits and up to four daily time windows,
 * and registers _cbTem as a per-frame update. Each frame _cbTem picks the current or next window,
 * stores the remaining time in ts and switches the play button between a greyed countdown and an
 * open state. The play button checks tickets, window state, currency and ts in that order before
 * opening battery selection, whose callback sends the signup request.
 */
using System.Globalization;
using System;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class DailyMatchRoom : GComponent
{
    private GTextField LblSocpe;
    private GObject zhangli;
    private GObject free;

    private GTextField Lblm;
    private GButton rank;
    private GTextField reward;
    private GTextField  LblPeople;
    private GButton detail;
    private GLoader icon;
    private GTextField  maxZhanli;
    private GTextField minZhanli;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        
        
        this.LblPeople=this.GetChild("times").asTextField;
       this.reward=this.GetChild("Num").asTextField;
        this.LblSocpe=this.GetChild("Num_ticket").asTextField;
        this.rank=this.GetChild("rankings").asButton;
        this.detail=this.GetChild("play").asButton;
        this.icon=this.GetChild("prize").asLoader;

        this.Lblm=this.GetChild("Scene").asTextField;
        this.zhangli=this.GetChild("zhangli");
        this.free=this.GetChild("free");
        this.maxZhanli=GetChild("Num_zhanli_high").asTextField;
       this.minZhanli=this.GetChild("Num_zhanli_low").asTextField;
        rank.onClick.Set(new EventCallback0(()=>{
            UIManager.Instance.ShowUIForms(UIName.MatchRankPanel, currentMatchInfo.GroupId);
        }));
        detail.onClick.Set(new EventCallback0(()=>
        {
            // The ticket count comes from DailyMatchPanel.moneyNum. Too few tickets opens the
            // get-way panel for prop 16 before any other check runs.
            if(DailyMatchPanel.Instance.moneyNum<items.EntryFees)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(16).GetChannel, 16, 340,LoadTables.GetInstance().GetValue<PropTable>(16).PropName);
                return;
            }
            // grayed is set by _cbTem while the next window has not started.
            if (detail.grayed)
            {
                TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(191).msg);
                return;
            }
            // Currency checks apply only when no free entries remain: PropId 9 compares gold
            // ingots and PropId 1 compares game gold, each against PropNum.
            if (currentMatchInfo.PropId == 9 && MainUI.LoginMsg.lGoldIngots < currentMatchInfo.PropNum&&currentMatchInfo.FreeTimesLeft<=0)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(9).GetChannel, 9, 235,"");
                return;
            }
            if (currentMatchInfo.PropId == 1 && MainUI.LoginMsg.lGameGold < currentMatchInfo.PropNum&&currentMatchInfo.FreeTimesLeft<=0)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel, 1, 234,"");
                return;
            }
            TimeSpan ms1=ts;
            // While a window is open, ts is the time left until it ends. Only its hours, minutes
            // and seconds are summed, so 0:05:00 gives 300, and signup is refused when that is
            // below ProhibitTime.
            if(ms1.Hours*3600+ms1.Minutes*60+ms1.Seconds<currentMatchInfo.ProhibitTime)
            {
                TipsBox.Instance.ShowTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(144).msg,currentMatchInfo.ProhibitTime));
                return;
            }
            
            UIManager.Instance.ShowUIForms(UIName.SelectBattery, 4, items.pk.lMinCe, 2, items.pk.lMaxCe);
            // Signup is sent only from this callback, with the cannons chosen in SelectBattery.
            SelectBattery.Instance.SetCallBack(new System.Action(delegate ()
            {
                MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest((ushort)currentMatchInfo.GroupId, (byte)items.pk.EntryItem, true, SelectBattery.Instance.SelectCannons());
            }));
        }));
        GetChild("button_xq").onClick.Set(new EventCallback0(()=>{
            // PropId 9 opens the ingot help; any other PropId opens the gold help.
            if(currentMatchInfo.PropId==9)
                UIManager.Instance.ShowUIForms(UIName.DailyMatchYuanbaoHelpUI);
            else
                UIManager.Instance.ShowUIForms(UIName.DailyMatchJinbiHelpUI);
        }));
    }
        /// <summary>
        /// Builds a DateTime from the time of day of timestamp a, placed on the date today plus y
        /// days. An a of 0 returns default(DateTime), which is earlier than any current time. The
        /// fractional part is cut before parsing, e.g. 09:30:00.5000000 becomes 09:30:00, so
        /// ParseExact with HH:mm:ss accepts it.
        /// </summary>
        DateTime getTime(long a,double y =0 /*第几天*/)
        {
             
            if(a!=0)
            {
                     System.DateTime dt =UIUtility.ConvertLongToDateTime(a); 
                
                   string str;  
                   if(dt.TimeOfDay.ToString().Contains("."))
                      str=dt.TimeOfDay.ToString().Split('.')[0];
                   else
                       str=dt.TimeOfDay.ToString();
                   string str1=string.Format("{0}-{1}",DateTime.Now.AddDays(y).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),str);
                   DateTime dt1 = DateTime.ParseExact(str1, "yyyy/MM/dd-HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                return dt1;
            }
            return new  DateTime();
        }
        
    MatchInfo currentMatchInfo;
    MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem items;
    public void SetData(MatchInfo info)
    {
        currentMatchInfo = info;
        this.Lblm.text=info.RoomName;
        // Reset before the lookup. DailyMatchPanel only passes groups that have a matching local
        // item, and the reads below rely on that.
        items=null;
        for(int ii=0;ii<MainUI.Instance.dailyMatchItems.Count;ii++)
        {
            if(MainUI.Instance.dailyMatchItems[ii].GroupID==info.GroupId)
            {
                items=MainUI.Instance.dailyMatchItems[ii];
                break;
            }
        }
        // A zero entry fee shows free instead of zhangli.
        this.zhangli.visible=items.EntryFees!=0;
        this.free.visible=items.EntryFees==0;
        this.LblSocpe.text=items.EntryFees.ToString();
        this.maxZhanli.text=items.pk.lMaxCe.ToString();
        this.minZhanli.text=items.pk.lMinCe.ToString();
        // Reward icon and text come from the first gift of the first ranking reward; with none,
        // both are cleared.
        if (info.RankingReward != null && info.RankingReward.Count != 0 && info.RankingReward[0].GiftList != null && info.RankingReward[0].GiftList.Count != 0)
        {
            PropTable tablePiece = LoadTables.GetInstance().GetValue<PropTable>((int)info.RankingReward[0].GiftList[0].GiftID);
            this.icon.url="ui://HuluUi/"+tablePiece.Pic;
           this.reward.text=info.TotalAwardNum+tablePiece.PropName; 
        }
        else
        {
           this.icon.url="";
             this.reward.text="";
        }
        // Runs _cbTem every frame so the countdown and the button state stay current.
        Timers.inst.AddUpdate(_cbTem);
    }
    DateTime st;
    DateTime ed;
    TimeSpan ts;
    /// <summary>
    /// Walks windows 1 to 4 and takes the first whose start or end has not yet passed. If all four
    /// have passed, st becomes tomorrow's first start and ed stays default. E.g. windows
    /// 10:00-12:00 and 14:00-16:00 at 13:00 give st 14:00 and ts 1:00:00. Unused windows with zero
    /// timestamps count as passed.
    /// </summary>
    void _cbTem(object param)
    {
        st=new DateTime();
        ed=new DateTime();
        DateTime t1=getTime(items.pk.StartTime,0);
        DateTime t2=getTime(items.pk.EndsTime,0);
        DateTime t3=getTime(items.pk.StartTime2,0);
        DateTime t4=getTime(items.pk.EndsTime2,0);
        DateTime t5=getTime(items.pk.StartTime3,0);
        DateTime t6=getTime(items.pk.EndsTime3,0);
        DateTime t7=getTime(items.pk.StartTime4,0);
        DateTime t8=getTime(items.pk.EndsTime4,0);
        if(DateTime.Compare(t1,DateTime.Now)<0 && DateTime.Compare(t2,DateTime.Now)<0)
        {
            if(DateTime.Compare(t3,DateTime.Now)<0 && DateTime.Compare(t4,DateTime.Now)<0)
            {
                if(DateTime.Compare(t5,DateTime.Now)<0 && DateTime.Compare(t6,DateTime.Now)<0)
                {
                    if(DateTime.Compare(t7,DateTime.Now)<0 && DateTime.Compare(t8,DateTime.Now)<0)
                    {
                        st=getTime(items.pk.StartTime,1);
                    }
                    else
                    {
                        st=t7;
                        ed=t8;
                    }
                }
                else
                {
                    st=t5;
                    ed=t6;
                }
            }
            else
            {
                st=t3;
                ed=t4;
            }
        }
        else
       {
           st=t1;
           ed=t2;
       }
        // Before st, it counts down to the start with strings 192 and 123. Between st and ed, it
        // shows the time to the end with 193 and 128. Otherwise ts and the button keep their last
        // state.
        if(DateTime.Compare(st,DateTime.Now)>0)
        {
            ts=st-DateTime.Now;
            this.detail.grayed=true;
            this.detail.title=LoadTables.GetInstance().GetValue<Game_StringTable>(192).msg;
            this.LblPeople.text=string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(123).msg,MatchPanel.getTimeFormat(ts.Hours),MatchPanel.getTimeFormat(ts.Minutes),MatchPanel.getTimeFormat(ts.Seconds));
            
        }
        else if(DateTime.Compare(st,DateTime.Now)<0 && DateTime.Compare(ed,DateTime.Now)>0)
        {
            ts=ed-DateTime.Now;
            this.detail.grayed=false;
            this.detail.title=LoadTables.GetInstance().GetValue<Game_StringTable>(193).msg;
            this.LblPeople.text=string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(128).msg,MatchPanel.getTimeFormat(ts.Hours),MatchPanel.getTimeFormat(ts.Minutes),MatchPanel.getTimeFormat(ts.Seconds));
        }
    }
}
