/*
 * Popup shown beside a clicked player head, offering a friend request or a view of that player's
 * profile. Callers pass the user ID and the click's EventContext through SetData before the form
 * opens. OnOpen then places the panel at the click point, keeps it inside the screen and picks
 * which arrow points at the click. Opening it for the logged-in player's own ID closes it at once.
 * Both action buttons close the popup before they send their request or open their form.
 */
using UnityEngine;
using FairyGUI;


public class HeadTips : BaseUIForm
{
    #region 申明变量

    private GComponent panel;
    private GButton bt_friend;
    private GButton bt_other;
    private GButton closeHeadTips;
    int lUserID;
    EventContext evtData;
    #endregion
    #region 单一构造
    public HeadTips()
    {

    }
    private static HeadTips instance;
    public static HeadTips Instance
    {
        get
        {

            // The instance is created on first access and set to Popup mode, and every later read
            // returns that same object.
            if (instance == null)
            {
                instance = new HeadTips();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    #endregion
    //动态传参
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Arguments are positional: index 0 must be a boxed int user ID and index 1 an
        // EventContext, or the casts throw. When fewer are passed, the missing values keep what an
        // earlier call stored.
        if (arvgs.Length > 0)
        {
            lUserID =(int)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            evtData = (EventContext)arvgs[1];
        }
    }

    protected override void OnInit()
    {
        // The two action buttons sit inside the head_tips panel, which ResetHeadTipsFrom moves,
        // and clicking closeHeadTips only closes the popup.
        contentPane = UIPackage.CreateObject("pvpPackage", "headTipsObj").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        //获取按钮
        panel = contentPane.GetChild("head_tips").asCom;
        bt_friend = panel.GetChild("bt_friend").asButton;
        bt_other = panel.GetChild("bt_other").asButton;
        closeHeadTips = contentPane.GetChild("closeHeadTips").asButton;
        closeHeadTips.onClick.Set(CloseBoxListener);
        //添加点击事件
        bt_friend.onClick.Set(OnBtFriendClick);
        bt_other.onClick.Set(OnBtOtherClick);
    }
    /// <summary>
    /// 重载打开功能
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        ResetHeadTipsFrom();

    }

    /// <summary>
    /// 添加好友状态监听
    /// </summary>
    /// <param name="container"></param>
    private void OnAddFriendCallBack(HttpConvert container)
    {
        TipsBox.Instance.ShowTipsBox(container.msg);
    }

    private void ResetHeadTipsFrom()
    {
       
        // evtData must already be set, because every placement step below reads its input
        // position.
        if (MainUI.LoginMsg.dwUserID == lUserID)
        {
            close();
            return;
        }
        visible = true;
        float x = 0;
        // Horizontal clamp in GRoot coordinates. If the panel's right edge would pass the screen's
        // right edge, x becomes the global x whose local value is the screen width minus the panel
        // width, so the panel sits flush right. Otherwise the panel starts at the click's x.
        if(GRoot.inst.GlobalToLocal(new Vector2(evtData.inputEvent.position.x + panel.width, 0)).x>
                GRoot.inst.GlobalToLocal(new Vector2(Screen.width, Screen.height)).x)
        {
            x =  GRoot.inst.LocalToGlobal(new Vector2(GRoot.inst.GlobalToLocal(new Vector2(Screen.width, Screen.height)).x - panel.width, 0)).x;
            Debug.Log(x);
        }
        else
        {
            x=evtData.inputEvent.position.x;
        }

        // Vertical choice. With jiantou1's midpoint anchored at the click, the test checks whether
        // the panel's bottom would pass the screen bottom. If it would, the panel is anchored on
        // jiantou2's midpoint and only jiantou2 is shown. Otherwise jiantou1 stays as the anchor
        // and the visible arrow.
        if (GRoot.inst.GlobalToLocal(new Vector2(x, evtData.inputEvent.position.y + panel.height- panel.GetChild("jiantou1").y-panel.GetChild("jiantou1").height/2)).y >
                GRoot.inst.GlobalToLocal(new Vector2(Screen.width, Screen.height)).y)
        {
            panel.xy = GRoot.inst.GlobalToLocal(new Vector2(x, evtData.inputEvent.position.y - panel.GetChild("jiantou2").y - panel.GetChild("jiantou2").height / 2));
            panel.GetChild("jiantou1").visible = false;
            panel.GetChild("jiantou2").visible = true;
        }
        else
        {
            panel.xy = GRoot.inst.GlobalToLocal(new Vector2(x, evtData.inputEvent.position.y - panel.GetChild("jiantou1").y - panel.GetChild("jiantou1").height / 2));
            panel.GetChild("jiantou1").visible = true;
            panel.GetChild("jiantou2").visible = false;
        }
        
    }


    /// <summary>
    /// 重载关闭功能
    /// </summary>
    protected override void OnClose()
    {
        // The form is removed from UIManager under the name HeadTips, the same name close() uses.
        UIManager.Instance.RemoveUIForm("HeadTips");
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("HeadTips");
    }

    private void CloseBoxListener()
    {
        close();
    }
    /// <summary>
    /// 添加好友
    /// </summary>
    private void OnBtFriendClick()
    {
        close();
        // The request sends the logged-in user's ID and the target ID as strings, and
        // OnAddFriendCallBack shows the server's message in a tips box.
        HttpHelper.Instance.requestSendFriendApplication<string>("InterfaceQpApi/Friend/SetFriendApplication.aspx", OnAddFriendCallBack, MainUI.LoginMsg.dwUserID.ToString(), lUserID.ToString());
    }
    /// <summary>
    /// 查看用户信息
    /// </summary>
    private void OnBtOtherClick()
    {
        close();
        // The chosen player's ID is passed as the argument of the OtherRoleMessag form.
        UIManager.Instance.ShowUIForms("OtherRoleMessag", lUserID);
    }
}
