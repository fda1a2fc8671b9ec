/*
 * Popup that lists a guild's red envelopes along with the player's currency balances. Opening
 * shows balances from the login data and requests the list. The reply drives a horizontal list and
 * its left and right arrows, and scrolling keeps the arrows up to date. Balances change whenever a
 * user-attribute update event arrives.
 */
using FairyGUI;
using UnityEngine.Events;

public class GuildRedEnvelopes : BaseUIForm
{
    private GList list;
    private GButton sendBtn;
    private MoneyContent money;
    private GoldContent gold;
    private GButton closeButton;
    private GObject left;
    private GObject right;
    private GObject tipsNo;

    private GuildInfoData guildInfo;
    private GuildRedEnvelopeData data;

    private static GuildRedEnvelopes instance;

    #region 界面资源
    public static GuildRedEnvelopes Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildRedEnvelopes();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            // A first argument that is not a GuildInfoData throws on this cast. With no arguments,
            // the previous guild is kept, and both the list request and the send button use its
            // ID.
            guildInfo = (GuildInfoData)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("ClubPackage", "GuildRedEnvelopes").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent content = contentPane.GetChild("Content").asCom;
        list = content.GetChild("list").asList;
        sendBtn = content.GetChild("sendBtn").asButton;
        money = (MoneyContent)content.GetChild("money");
        gold = (GoldContent)content.GetChild("gold");

        closeButton = content.GetChild("frame").asCom.GetChild("closeButton").asButton;

        left = content.GetChild("bt_left");
        right = content.GetChild("bt_right");
        tipsNo = content.GetChild("tips_no");

        list.itemRenderer = ListItemRenderer;
        list.scrollPane.onScroll.Set(CheckList);

        closeButton.onClick.Set(close);
        sendBtn.onClick.Set(send);

        // Subscribes RefeshValue to user-attribute updates so the money and gold displays follow
        // the server's values.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(RefeshValue);

    }

    private void RefeshValue(CMD_GP_UserAttrUpdate info)
    {
        money.setValue(info.GetGameGold());
        gold.setValue(info.GetGoldIngots());
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        money.setValue(MainUI.LoginMsg.lGameGold);
        gold.setValue(MainUI.LoginMsg.lGoldIngots);
        Refesh();
    }

    public void Refesh()
    {
        HttpHelper.Instance.requestGuildOperation<GuildRedEnvelopeData>("InterfaceQpApi/Society/Hongbao/ClubHongbaoList.aspx", _Request,
            MainUI.LoginMsg.dwUserID.ToString(),
            guildInfo.ID.ToString());
    }

    private void _Request(HttpConvert a)
    {
        data = a.data as GuildRedEnvelopeData;
        // A reply without list data shows the server message and returns early, leaving the list
        // as it was.
        if (data == null)
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
            return;
        }

        tipsNo.visible = data.List == null || data.List.Count == 0;

        list.numItems = data.List == null ? 0 : data.List.Count;

        // Arrows appear only when there are 3 or more envelopes. Left shows when percX is in (0,1]
        // and right when it is in [0,1); at the start percX is 0, so only the right arrow shows.
        if (data.List != null && data.List.Count >= 3)
        {
            left.visible = list.scrollPane.percX > 0 && list.scrollPane.percX <= 1;
            right.visible = list.scrollPane.percX >= 0 && list.scrollPane.percX < 1;
        }
        else
        {
            left.visible = false;
            right.visible = false;
        }
    }

    private void ListItemRenderer(int index, GObject cell)
    {
        GuildRedEnvelope item = cell as GuildRedEnvelope;

        item.SetData(index, data.List[index]);
    }
    #endregion

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("GuildRedEnvelopes");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GuildRedEnvelopes");
    }

    /// <summary>
    /// The scroll handler applies the same rule: at percX 0 only right shows, at 1 only left, and
    /// in between both. For lists under 3 items, the arrows stay hidden as the reply left them.
    /// </summary>
    private void CheckList()
    {
        if (data.List != null && data.List.Count >= 3)
        {
            if (list.scrollPane.percX == 0)
            {
                left.visible = false;
                right.visible = true;
            }
            else if (list.scrollPane.percX == 1)
            {
                left.visible = true;
                right.visible = false;
            }
            else
            {
                left.visible = true;
                right.visible = true;
            }
        }  
    }

    /// <summary>
    /// Opens the send form with the cached guild's ID.
    /// </summary>
    private void send()
    {
        UIManager.Instance.ShowUIForms("SendGuildRedEnvelope", guildInfo.ID);
    }
}


/// <summary>
/// Only List is read by this form.
/// </summary>
public class GuildRedEnvelopeData
{
    public int		FaceId;
    public string	NickName;
    public long		ScoreNum;
    public long		GoldIngots;
    public System.Collections.Generic.List<GuildRedEnvelopeInfo> List;
}

public class GuildRedEnvelopeInfo
{
    public int		ID;
    public int		ClubID;
    public int		UserID;
    public string	NickName;
    public int		HbType;
    public string	HbConfigID;
    public string	Name;
    public int		Money;
    public string	Description;
    public int		Status;
    public string	Available;
}
