/*
 * Renders one day of a paid sign-in activity. SetData stores the activity id and day info, then
 * shows the first gift's icon, frame and count and sets the claimed and red dot markers from
 * string flags. Pressing receive registers DoReceive as the details panel's callback and opens
 * that panel; the claim request it leads to marks the day received on success.
 */
using UnityEngine;
using FairyGUI;
using LitJson;

public class PaySignItem : GComponent
{
    private GLoader icon;

    private GLoader box;

    private GButton receiveBtn;

    private GTextField day;

    private GTextField count;

    private GObject get;

    private GObject red;

    private string actId;
    
    private PaySignInfo data;
    
    public PaySignItem()
    {
     
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        
        icon = GetChild("Icon").asLoader;        
        receiveBtn = GetChild("receive").asButton;
        day = GetChild("days").asTextField;
        box = GetChild("box").asLoader;
        count = GetChild("Count").asTextField;
        red = GetChild("red");
        get = GetChild("Get");

        receiveBtn.onClick.Set(receive);
    }

    public void SetData(string _actId, PaySignInfo _data)
    {
        actId = _actId;
        data = _data;
        day.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(25).msg, _data.Day);
        //图标 数量
        PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(data.Gift[0].GiftID);
        // Icon, frame and count all come from Gift[0], so the gift list needs at least one entry.
        icon.url = string.Format("ui://HuluUi/{0}", _prop.Pic);
        box.url = string.Format("ui://BagPackage/pz_box{0}", _prop.Quality);
        // Flags are exact string matches: the claimed marker needs Received "Y", and the red dot
        // needs Received "N" with Available "Y", so any other value hides them.
        get.visible = data.Received == "Y" ? true : false;
        count.text = data.Gift[0].GiftNOD.ToString();
        red.visible = data.Received == "N" && data.Available == "Y" ? true : false;
    }

    void receive()
    {
        // DoReceive is registered on the shared details panel before it opens, so that panel's
        // action claims this day.
        ItemDetailsPanel.Instance.setCallBack(DoReceive);
        UIManager.Instance.ShowUIForms("ItemDetailsPanel", data.Gift, data.Available == "Y" ? true: false, data.Received == "Y" ? true : false, actId);
    }

    void SuccessReceive(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            // Updating the local flag means a reopened details panel sees this day as claimed
            // without another fetch.
            data.Received = "Y";
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", data.Gift);
            MainUI.Instance.RefreshRedPoint();
            ActivityPanel.Instance.RefreshPaySignRed();
            get.visible = true;
            red.visible = false;
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void DoReceive()
    {
        Singleton<HttpHelper>.Instance.requestPaySign<string>("InterfaceQpApi/Activity/ActivityChargeSignInReceiveAward.aspx", SuccessReceive, MainUI.LoginMsg.dwUserID.ToString(), data.Day.ToString());
    }

}
