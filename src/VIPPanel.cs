/*
 * Shows the player's VIP level and growth toward the next level, and lets them page through each
 * level's privileges. Every OnOpen fetches fresh user info. On success it sets the badge, the
 * progress bar and the tip, and then opens the page for the next level, or the current level when
 * no next row exists. ShowLevel loads a VIPDescTable row into shown. The arrows step from that
 * row's level, and DescRender reads its lines, so this field links the paging to the list.
 */
using FairyGUI;

/// <summary>
/// VIP 界面：当前 VIP 等级和成长值进度，可前后翻看每个等级的特权，充值按钮打开商店。
/// </summary>
public class VIPPanel : BaseUIForm
{
    private GLoader vipIcon;
    private GProgressBar bar;
    private GTextField nextTips;
    private GTextField showLevel;
    private GList descList;
    private GButton prev;
    private GButton next;
    private PlayerData playerData;
    /// <summary>
    /// This holds the privilege row on screen. The prev and next handlers add or subtract 1 from
    /// its VipLevel.
    /// </summary>
    private VIPDescTable shown;

    private static VIPPanel instance;

    public static VIPPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new VIPPanel();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("VipPackage", "VIPPanel").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        vipIcon = content.GetChild("vip").asLoader;
        bar = content.GetChild("bar").asProgress;
        nextTips = content.GetChild("next_tips").asTextField;
        showLevel = content.GetChild("level").asTextField;
        descList = content.GetChild("desc_list").asList;
        prev = content.GetChild("prev").asButton;
        next = content.GetChild("next").asButton;
        descList.itemRenderer = DescRender;
        // These clicks can only land on existing rows, because ShowLevel hides each arrow when the
        // neighbouring level has no row.
        prev.onClick.Set(() => ShowLevel(shown.VipLevel - 1));
        next.onClick.Set(() => ShowLevel(shown.VipLevel + 1));
        // The recharge button opens the shop with argument 11.
        content.GetChild("recharge").onClick.Set(() => UIManager.Instance.ShowUIForms("Shop", 11));
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Singleton<HttpHelper>.Instance.requestUIDTime<PlayerData>("InterfaceQpApi/User/UserGetUserInfo.aspx", result =>
        {
            // On an error the panel keeps whatever it showed before and only shows the server's
            // message.
            if (result.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(result.msg);
                return;
            }
            playerData = (PlayerData)result.data;
            vipIcon.url = string.Format("ui://HuluUi/head_vip{0}", playerData.VIPLevel);
            bar.max = playerData.NextVIPExp;
            bar.value = playerData.VIPExp;
            // At the top level there is no next level to grow to.
            bool top = LoadTables.GetInstance().GetDict<VIPDescTable>().ContainsKey(playerData.VIPLevel + 1) == false;
            // For example, with 300 of 1000 growth at level 2, string 2005 is formatted with 700
            // and 3. At the top level, string 2006 is used unchanged.
            nextTips.text = top ? LoadTables.GetInstance().GetValue<Game_StringTable>(2006).msg
                : string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(2005).msg, playerData.NextVIPExp - playerData.VIPExp, playerData.VIPLevel + 1);
            ShowLevel(top ? playerData.VIPLevel : playerData.VIPLevel + 1);
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Shows the privileges of level; the arrows go only to levels the table has.
    /// </summary>
    private void ShowLevel(int level)
    {
        // shown is assigned before numItems is set, because setting numItems renders the items at
        // once through DescRender, which reads shown.
        shown = LoadTables.GetInstance().GetValue<VIPDescTable>(level);
        showLevel.text = string.Format("VIP{0}", level);
        // A row whose Desc is null shows an empty list.
        descList.numItems = shown.Desc == null ? 0 : shown.Desc.Count;
        prev.visible = LoadTables.GetInstance().GetDict<VIPDescTable>().ContainsKey(level - 1);
        next.visible = LoadTables.GetInstance().GetDict<VIPDescTable>().ContainsKey(level + 1);
    }

    private void DescRender(int index, GObject item)
    {
        ((VIPDescItem)item).SetData(shown.Desc[index]);
    }

    protected override void OnFormHidden()
    {
        // Hiding the form also removes it from UIManager, so the next open builds it again.
        UIManager.Instance.RemoveUIForm("VIPPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("VIPPanel");
    }
}
