using FairyGUI;

/// <summary>
/// Confirms a purchase with real money: the good's picture, frame, name, count and price, then
/// the payment through the channel. Arguments by position: icon url, count, price, PayType, the
/// offer's id, frame url and, optionally, the name.
/// </summary>
public class ShopBuyGold : BaseUIForm
{
    private static ShopBuyGold _instance;
    public static ShopBuyGold Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopBuyGold();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    private GLoader icon;
    private GLoader box;
    private GTextField nameTxt;
    private GTextField numberTxt;
    private GTextField priceTxt;

    private string price;
    private PayType payType;
    private string id;

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ShopPackage", "buy_gold_tips").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        content.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(close);
        icon = content.GetChild("icon").asLoader;
        box = content.GetChild("box").asLoader;
        nameTxt = content.GetChild("name").asTextField;
        numberTxt = content.GetChild("number").asTextField;
        priceTxt = content.GetChild("price").asTextField;
        content.GetChild("buy").onClick.Set(buy);
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        price = (string)arvgs[2];
        payType = (PayType)arvgs[3];
        id = arvgs[4].ToString();
    }

    protected override void OnShow()
    {
        base.OnShow();
        object[] arvgs = (object[])data;
        icon.url = (string)arvgs[0];
        numberTxt.text = (string)arvgs[1];
        box.url = (string)arvgs[5];
        nameTxt.text = arvgs.Length > 6 ? (string)arvgs[6] : string.Empty;
        priceTxt.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(224).msg, price);
    }

    /// <summary>
    /// The channel takes the payment; what was bought is given when it reports the payment done.
    /// </summary>
    private void buy()
    {
        close();
        ChannelAbstractFactory.channel.Pay(id, payType, price);
    }

    protected override void OnCloseForm()
    {
        UIManager.Instance.RemoveUIForm("ShopBuyGold");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ShopBuyGold");
    }
}
