/*
 * Popup form that lists seven-day sign-in rewards and lets the user claim the next unclaimed day.
 * Opening sends a query request, and receive stores the returned data, sizes the list, sets the
 * button caption and picks the first entry with Status "N" as the day to claim. The button then
 * either posts a sign-in for that day or closes the form once finished. On a zero code,
 * singleReceive marks that entry "Y", redraws the list and shows the reward. It flags full
 * completion on MainUI when no "N" entry remains.
 */
using FairyGUI;
using System;
using System.Collections.Generic;

public class SevenDaySign:BaseUIForm
{
    private GList rewardList;
    private GTextField time;
    private GButton button;
    private SevenDaySignData sevenDaySignData;
    private int index;
    private bool isFinish;

    private static SevenDaySign _Instance;
    /// <summary>
    /// Created lazily on first access; Popup mode is set only at that point.
    /// </summary>
    public static SevenDaySign Instance {
        get {
            if(_Instance==null) {
                _Instance = new SevenDaySign();
                _Instance.FormMode = UIFormMode.Popup;
            }
            return _Instance;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ActivityPackage", "SevenDaySign").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        var group = contentPane.GetChild("Content").asCom;
        rewardList = group.GetChild("rewardList").asList;
        button = group.GetChild("button").asButton;
        time = group.GetChild("time").asTextField;

        // Reads sevenDaySignData, so the data must be stored before numItems is set, as receive
        // does.
        rewardList.itemRenderer = delegate (int index, GObject _item) {
            var item = (SevenDaySignItem)_item;
            item.setData(sevenDaySignData.List[index]);
            item.setGet(sevenDaySignData.List[index].Status == "Y" ? true:false);
        };

        button.onClick.Set(sign);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Singleton<HttpHelper>.Instance.requestUIDTime<SevenDaySignData>("InterfaceQpApi/Activity/ActivityOpenServiceSignInQuery.aspx", receive, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void receive(HttpConvert hc)
    {
        sevenDaySignData = (SevenDaySignData)hc.data;
        // Only "Y" counts as finished; any other value leaves signing enabled.
        isFinish = sevenDaySignData.Received == "Y" ? true : false;
        rewardList.numItems = sevenDaySignData.List.Count;
        time.text = string.Empty;
        if(isFinish) {
            button.title = LoadTables.GetInstance().GetValue<Game_StringTable>(404).msg;
        }
        else {
            button.title = LoadTables.GetInstance().GetValue<Game_StringTable>(103).msg;
        }

        // Picks the first "N" entry, e.g. Y,Y,N,N gives index 2. If none is "N", index keeps its
        // earlier value.
        for(int i = 0; i< sevenDaySignData.List.Count; i++) {
            if(sevenDaySignData.List[i].Status == "N") {
                index = i;
                break;
            }
        }
    }

    private void sign()
    {
        if(!isFinish) {
            // Sends the user id and the Day of the entry chosen in receive.
            Singleton<HttpHelper>.Instance.requestSevenDaySign<string>("InterfaceQpApi/Activity/ActivityOpenServiceSignIn.aspx", singleReceive, new string[] { MainUI.LoginMsg.dwUserID.ToString(), sevenDaySignData.List[index].Day.ToString() });
        }
        else {
            close();
        }
    }

    private void singleReceive(HttpConvert hc)
    {
        TipsBox.Instance.ShowTipsBox(hc.msg);
        if(hc.code == 0) {
            isFinish = true;
            button.title = LoadTables.GetInstance().GetValue<Game_StringTable>(404).msg;
            sevenDaySignData.List[index].Status = "Y";
            // Resetting numItems re-runs the renderer so the claimed entry shows its collected
            // mark.
            rewardList.numItems = sevenDaySignData.List.Count;
            MainUI.Instance.sevenDaySignBtn.GetChild("red").visible = false;

            Gift gift = new Gift();
            gift.GiftID = sevenDaySignData.List[index].PropId;
            gift.GiftNOD = sevenDaySignData.List[index].AwardNum;
            List<Gift> gifts = new List<Gift>();
            gifts.Add(gift);

            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", new object[] { gifts });

            // Returns while any entry is still "N", which skips the close call below and leaves
            // the form open.
            for(int i = 0; i< sevenDaySignData.List.Count; i++) {
                if(sevenDaySignData.List[i].Status == "N") {
                    return;
                }
            }
            MainUI.Instance.isFinishSevenDaySign = true;
        }
        // Reached on a nonzero code, or after the last entry has been claimed.
        close();
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("SevenDaySign");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SevenDaySign");
    }
}

/// <summary>
/// Shape of the query response. Received drives the finished state, and each entry in List is one
/// day.
/// </summary>
public class SevenDaySignData
{
    public string Description;
    public string Finished;
    public DateTime CloseDate;
    public DateTime SysDate;
    public string Received;
    public List<SevenDaySignInfo> List;
}

public class SevenDaySignInfo
{
    public int Day;
    public int PropId;
    public int AwardNum;
    public string Status;
}
