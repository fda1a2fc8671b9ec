/*
 * Shows a popup, kept as one shared Popup-mode instance, that asks the server for the ingot price,
 * the stamina each purchase brings and the purchases left, and sends a purchase when the buy
 * button is pressed. OnInit builds the panel and wires the close and buy buttons. OnShow asks the
 * server again on every open, so the text and the grayed state are refreshed each time. A
 * successful purchase closes the popup through UIManager, and OnCloseForm drops the popup's name
 * from the manager's opened forms.
 */
using FairyGUI;

/// <summary>
/// Buys stamina with ingots: the server gives the price, the stamina a purchase brings and the
/// purchases left today.
/// </summary>
public class ShopBuyStrength : BaseUIForm
{
    private static ShopBuyStrength _instance;
    public static ShopBuyStrength Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopBuyStrength();
                // Popup mode makes UIManager show this form over the current page, without hiding
                // or recording that page.
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    private GTextField tips;
    private GTextField ownGold;
    private GButton buyButton;

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ShopPackage", "buy_strength_tips").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        content.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(close);
        tips = content.GetChild("tips").asTextField;
        ownGold = content.GetChild("CoinValue").asTextField;
        buyButton = content.GetChild("buy").asButton;
        buyButton.onClick.Set(buy);
    }

    protected override void OnShow()
    {
        base.OnShow();
        ownGold.text = MainUI.LoginMsg.lGoldIngots.ToString();
        HttpHelper.Instance.requestUID<BuyStrengthData>("InterfaceQpApi/User/GetBuyStrength.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                BuyStrengthData data = (BuyStrengthData)info.data;
                // String-table row 460 is a format string with slots for the price, the stamina
                // and the purchases left. For example, Price 20, Strength 10 and LeftTimes 3 fill
                // it with 20, 10 and 3.
                tips.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(460).msg, data.Price, data.Strength, data.LeftTimes);
                // Graying only changes the look; the server refuses what cannot be bought.
                buyButton.grayed = data.LeftTimes <= 0 || MainUI.LoginMsg.lGoldIngots < data.Price;
            }
            else
            {
                // On a failed request only the message is shown; the tips text and the button keep
                // what the last successful show set.
                TipsBox.Instance.ShowTipsBox(info.msg);
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void buy()
    {
        // Nothing checks the grayed state before sending, so the server's code and msg decide the
        // result. The user id goes as the uid argument.
        HttpHelper.Instance.requestUID<string>("InterfaceQpApi/User/BuyStrength.aspx", (HttpConvert info) =>
        {
            TipsBox.Instance.ShowTipsBox(info.msg);
            if (info.code == 0)
            {
                // Only a success closes the popup, so after a failure it stays open with the
                // server's message shown over it.
                close();
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    protected override void OnCloseForm()
    {
        UIManager.Instance.RemoveUIForm("ShopBuyStrength");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ShopBuyStrength");
    }
}

/// <summary>
/// OnShow passes this type to requestUID and casts info.data to it.
/// </summary>
public class BuyStrengthData
{
    /// <summary>
    /// 每次花费元宝
    /// </summary>
    public int Price;
    /// <summary>
    /// 每次获得体力
    /// </summary>
    public int Strength;
    /// <summary>
    /// 今日剩余次数
    /// </summary>
    public int LeftTimes;
}
