/*
 * Renders one row of the friend list, with a gift button and a delete mode. SetData stores the
 * FriendData, fills the row and grays the give button when IsGiveGold is 1. DeteleFriend switches
 * between the give and delete buttons, and SetData reapplies the last choice when the row is
 * refilled. A successful gift grays the button and adds the returned GiftNOD to the shown Vigor.
 * Delete opens DeleteFriendPanel with this row's data.
 */
using FairyGUI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class FriendItem : GComponent
{
    private GLoader sex;
    private GLoader playerIcon;
    private GTextField nickName;
    private GTextField money;
    private GButton sendBtn;
    private GButton deleteBtn;
    private FriendData data;
    /// <summary>
    /// Last delete-mode state, reapplied by SetData so a refilled row keeps the current mode.
    /// </summary>
    private bool isDelete;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        playerIcon = GetChild("playerIcon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader;
        sex = GetChild("icon_sex").asLoader;
        nickName = GetChild("playerName").asTextField;
        money = GetChild("score").asTextField;
        sendBtn = GetChild("bt_give").asButton;
        deleteBtn = GetChild("bt_delete").asButton;
        deleteBtn.visible = false;
        sendBtn.onClick.Set(sendMoney);
        deleteBtn.onClick.Set(deleteClick);
        isDelete = false;
    }

    public void SetData(FriendData fData)
    {
        data = fData;
        UIUtility.Instance.GetFaceIcon(data.FaceID, playerIcon);
        sex.url = fData.Gender == 0 ? "ui://HuluUi/sex_woman" : "ui://HuluUi/sex_man";
        nickName.text = fData.FNickname;
        money.text = fData.Vigor.ToString();
        sendBtn.grayed = fData.IsGiveGold == 1;
        DeteleFriend(isDelete);
    }
    /// <summary>
    /// 删除好友
    /// </summary>
    /// <param name="isDelete"></param>
    public void DeteleFriend(bool isDelete)
    {
        this.isDelete = isDelete;
        deleteBtn.visible = isDelete;
        sendBtn.visible = !isDelete;
    }

    private void sendMoney()
    {
        // The grayed flag is the only check before sending; it comes from IsGiveGold and is set
        // again after a successful gift.
        if (!sendBtn.grayed)
        {
            Singleton<HttpHelper>.Instance.requestSendFriendApplication<SendFriendMoneyData>("InterfaceQpApi/Friend/SetGiveFriendGold.aspx",
                sendCallback,
                MainUI.LoginMsg.dwUserID.ToString(),
                data.FID.ToString());
        }
    }

    private void sendCallback(HttpConvert data)
    {
        if (data.code == 0)
        {
            // data here is the server response, while this.data is the stored friend whose Vigor
            // is updated.
            SendFriendMoneyData convert = (SendFriendMoneyData)data.data;
            sendBtn.grayed = true;
            this.data.Vigor += convert.Gift.GiftNOD;
            money.text = this.data.Vigor.ToString();
            // A GiftID of 0 skips the tip; otherwise string row 317 is formatted with the
            // nickname, the amount and the prop's name.
            if (convert.Gift.GiftID != 0)
            {
                TipsBox.Instance.ShowTipsBox(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(317).msg, this.data.FNickname, convert.Gift.GiftNOD, LoadTables.GetInstance().GetValue<PropTable>(convert.Gift.GiftID).PropName));
            }
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(data.msg);
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    private void deleteClick()
    {
        UIManager.Instance.ShowUIForms("DeleteFriendPanel", data);
    }
}
