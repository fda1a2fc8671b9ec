/*
 * Lists the donation options of the guild given to SetData and lets the player donate. Refresh
 * fetches the options and sizes the list, and ListRender fills one row per option. A donate click
 * posts that option's ID. On success, both this list and GuildMessage reload, so remaining times
 * and guild values update. A failed fetch empties the list and shows no message.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 公会捐献：列出可捐献的方式（消耗货币、增加的公会经验和今日剩余次数），捐献后刷新公会信息。
/// 打开参数是公会ID。
/// </summary>
public class GuildDonation : BaseUIForm
{
    private GList list;
    private int guildId;
    /// <summary>
    /// Null after a failed fetch; the list then has no items, so ListRender never reads it.
    /// </summary>
    private List<GuildDonationData> donations;

    private static GuildDonation _instance;
    public static GuildDonation Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuildDonation();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            guildId = (int)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ClubPackage", "GuildDonation").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        list = content.GetChild("list").asList;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        list.itemRenderer = ListRender;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Refresh();
    }

    private void Refresh()
    {
        HttpHelper.Instance.requestGuildOperation<List<GuildDonationData>>("InterfaceQpApi/Society/ClubDonateList.aspx", a =>
        {
            // Any nonzero code drops the data, so rows from an earlier fetch are not kept.
            donations = a.code == 0 ? (List<GuildDonationData>)a.data : null;
            list.numItems = donations == null ? 0 : donations.Count;
        }, MainUI.LoginMsg.dwUserID.ToString(), guildId.ToString());
    }

    private void ListRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GuildDonationData data = donations[index];
        // CurrencyType 3 gets icon_gold; every other value, including 1, gets icon_jinbi.
        item.GetChild("coin").asLoader.url = string.Format("ui://HuluUi/{0}", data.CurrencyType == 3 ? "icon_gold" : "icon_jinbi");
        item.GetChild("price").text = data.Price.ToString();
        item.GetChild("exp").text = data.Exp.ToString();
        item.GetChild("times").text = data.Times.ToString();
        GButton donateBtn = item.GetChild("donate").asButton;
        // Grayed once no donations remain today (Times 0 or below).
        donateBtn.grayed = data.Times <= 0;
        donateBtn.onClick.Set(() =>
        {
            // Captures this row's option ID; Set replaces the handler from an earlier render of a
            // recycled row.
            CommonDonate(data.ID);
        });
    }

    private void CommonDonate(int id)
    {
        // Posts uid, sid (guildId) and id; the server's msg is shown whether or not it succeeded.
        HttpHelper.Instance.CommonRequest<string>("InterfaceQpApi/Society/ClubDonate.aspx", a =>
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
            if (a.code == 0)
            {
                // Refresh is synchronous, so this list is rebuilt before GuildMessage refreshes.
                Refresh();
                GuildMessage.Instance.RefreshValue();
            }
        }, new List<string> { "uid", "sid", "id" }, new List<object> { MainUI.LoginMsg.dwUserID, guildId, id });
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("GuildDonation");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GuildDonation");
    }
}

/// <summary>
/// 一种捐献方式
/// </summary>
public class GuildDonationData
{
    /// <summary>
    /// Posted as id when this option is donated.
    /// </summary>
    public int ID;
    /// <summary>
    /// 货币类型 1金币 3元宝
    /// </summary>
    public int CurrencyType;
    /// <summary>
    /// Cost, in the currency given by CurrencyType.
    /// </summary>
    public int Price;
    /// <summary>
    /// 增加的公会经验
    /// </summary>
    public int Exp;
    /// <summary>
    /// 今日剩余次数
    /// </summary>
    public int Times;
}
