/*
 * Renders one pending friend application and sends the accept or decline choice to the server.
 * ConstructFromXML binds the widgets and wires both buttons. SetData stores the applicant's FID
 * and fills the row. Both buttons go through the static handleFriend, which sends "1" for agree
 * and "0" for refuse. Its callback shows the server message and, on code 0, refreshes both lists
 * on FriendPanel.
 */
using FairyGUI;

public class AddFriendItem : GComponent
{
    private GLoader playerIcon;
    private GTextField playerName;
    private GLoader sex;
    private GButton agreeBtn, refuseBtn;
    /// <summary>
    /// FID of the applicant shown in this row, set by SetData and sent when a button is clicked; it
    /// stays 0 until SetData runs.
    /// </summary>
    private int fid;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        playerIcon = GetChild("playerIcon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader;
        playerName = GetChild("playerName").asTextField;
        sex = GetChild("icon_sex").asLoader;
        agreeBtn = GetChild("agree").asButton;
        refuseBtn = GetChild("refuse").asButton;
        agreeBtn.onClick.Set(agree);
        refuseBtn.onClick.Set(refuse);
    }

    public void SetData(FriendData pData)
    {
        fid = pData.FID;
        UIUtility.Instance.GetFaceIcon(pData.FaceID, playerIcon);
        playerName.text = pData.FNickname;
        sex.url = pData.Gender == 0 ? "ui://HuluUi/sex_woman" : "ui://HuluUi/sex_man";
    }

    public void agree()
    {
        handleFriend(fid, "1");
    }

    public void refuse()
    {
        handleFriend(fid, "0");
    }

    public static void handleFriend(int fid, string handlerStr)
    {
        Singleton<HttpHelper>.Instance.requestHandleFriendApplication<string>("InterfaceQpApi/Friend/SetNewFriendApplication.aspx", handleCallback,
            MainUI.LoginMsg.dwUserID.ToString(), fid.ToString(), handlerStr);
    }

    private static void handleCallback(HttpConvert data)
    {
        TipsBox.Instance.ShowTipsBox(data.msg);
        if (data.code == 0)
        {
            FriendPanel.Instance.RefreshFriendList();
            FriendPanel.Instance.RefreshAddList();
        }
    }
}
