/*
 * Popup that confirms removing a friend. The caller passes a FriendData to SetData before the form
 * is shown. OnInit builds the widgets, and OnEnable copies the stored friend into them. Confirming
 * posts the user's ID and the friend's FID to the delete endpoint. On code 0 the callback
 * refreshes FriendPanel's friend list and closes the form, and OnDisable removes it from UIManager
 * by name.
 */
using FairyGUI;

public class DeleteFriendPanel : BaseUIForm
{

    private GLoader playerIcon;
    private GLoader sex;
    private GTextField nickName;
    private GButton confrimBtn;
    private GButton cancelbtn;
    private FriendData data;

    static DeleteFriendPanel _instance;

    public DeleteFriendPanel() { }

    /// <summary>
    /// Created on first access and marked as a popup then; later calls return the same instance.
    /// </summary>
    public static DeleteFriendPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DeleteFriendPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // An empty argument array leaves the previously stored friend in place.
        if (arvgs.Length > 0)
        {
            data = (FriendData)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("FriendsPackage", "tips_delete").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent mContent = contentPane.GetChild("Content").asCom;
        playerIcon = mContent.GetChild("playerIcon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader;
        sex = mContent.GetChild("icon_sex").asLoader;
        nickName = mContent.GetChild("playerName").asTextField;
        confrimBtn = mContent.GetChild("confirm").asButton;
        cancelbtn = mContent.GetChild("cancel").asButton;
        contentPane.GetChild("close").onClick.Set(close);
        confrimBtn.onClick.Set(confirmDeleteFriend);
        cancelbtn.onClick.Set(close);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Reads the friend stored by SetData, so SetData must run before the form is enabled.
        sex.url = data.Gender == 0 ? "ui://HuluUi/sex_woman" : "ui://HuluUi/sex_man";
        UIUtility.Instance.GetFaceIcon(data.FaceID, playerIcon);
        nickName.text = data.FNickname;
    }

    /// <summary>
    /// 确定删除好友
    /// </summary>
    private void confirmDeleteFriend()
    {
        Singleton<HttpHelper>.Instance.requestSendFriendApplication<string>("InterfaceQpApi/Friend/SetDeleteFriend.aspx", deleteCallbakc,
            MainUI.LoginMsg.dwUserID.ToString(), data.FID.ToString());
    }

    /// <summary>
    /// 删除回调
    /// </summary>
    /// <param name="data"></param>
    private void deleteCallbakc(HttpConvert data)
    {
        // Here data is the server response parameter, not the stored friend field; its message is
        // shown whatever the code is.
        TipsBox.Instance.ShowTipsBox(data.msg);
        if (data.code == 0)
        {
            FriendPanel.Instance.RefreshFriendList();
            close();
        }
    }

    protected override void OnDisable()
    {
        UIManager.Instance.RemoveUIForm("DeleteFriendPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("DeleteFriendPanel");
    }
}
