/*
 * Popup form for putting a bag item up for consignment. SetData passes in the prop id and the
 * largest count allowed before the panel shows. OnPanelShow clears both inputs, loads the icon and
 * name, and redraws the totals. Each edit clamps the count or price, stores it in num or chouShui,
 * and UpdateText shows the total and a commission of one percent rounded down. Up sends the
 * listing request when the total is nonzero, and the result refreshes whichever of the bag or
 * auction views is showing.
 */
using FairyGUI;

public class ConsignPanel :BaseUIForm
{
    GLoader icon;
    GTextField itemName;
    GTextInput number;
    GTextInput sellPrice;
    GButton sellAll;
    GTextField price;
    GTextField commission;
    GButton up;
    
    int propId;
    int max;
    double chouShui;
    double num;

    

    private static ConsignPanel _instance;
    public ConsignPanel()
    {
        
    }
    /// <summary>
    /// Lazily creates the single instance, and sets its popup mode only at that first creation.
    /// </summary>
    public static ConsignPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ConsignPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }
    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("BagPackage", "jishou").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        icon = contentPane.GetChild("icon").asLoader;
        itemName = contentPane.GetChild("ItemName").asTextField;
        number = contentPane.GetChild("number").asTextInput;
        sellPrice = contentPane.GetChild("price_num").asTextInput;
        sellAll = contentPane.GetChild("jishou").asButton;
        price = contentPane.GetChild("TotalPrice").asTextField;
        commission = contentPane.GetChild("Commission").asTextField;
        up = contentPane.GetChild("sell").asButton;
        number.onChanged.Set(change);
        sellPrice.onChanged.Set(change);
        sellAll.onClick.Set(SellAll);
        up.onClick.Set(Up);
    }
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Arguments are read by position, with index 0 as the prop id and index 1 as the maximum
        // count; any that are absent keep the values from the previous call.
        if(arvgs.Length>0)
        {
            propId = (int)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            max = (int)arvgs[1];
        }

    }
    protected override void OnPanelShow()
    {
        base.OnPanelShow();

        // Inputs and cached values are reset on every show, so a reopened panel never carries over
        // an earlier count or price.
        sellPrice.text = string.Empty;
        number.text = string.Empty;
        num = 0;
        chouShui=0;
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(propId);
        icon.url =string.Format("ui://HuluUi/{0}",prop.Pic);
        itemName.text = prop.PropName;
        chouShui = 0;
        UpdateText();
    }
    void change()
    {
        double parsed;
        if (double.TryParse(number.text, out parsed))
        {
            // Example: with max 5, typing 8 rewrites the field to 5 and num becomes 5. Text that
            // isn't numeric stays as typed and num is set to 0.
            if (parsed > max)
            {
                number.text = max.ToString();
            }
            // The text is parsed again after a possible clamp so that num always matches what is
            // displayed.
            num = double.Parse(number.text);
        }
        else
        {
            num = 0;
        }
        if (double.TryParse(sellPrice.text, out parsed))
        {
            // The price is capped at 999999999 in the same way, and chouShui holds the parsed
            // price.
            if (parsed > 999999999)
            {
                sellPrice.text = "999999999";
            }
            chouShui = double.Parse(sellPrice.text);
        }
        else
        {
            chouShui = 0;
        }
        UpdateText();
    }
    void UpdateText()
    {
        price.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(114).msg, num * chouShui);
        // Example: 3 items at 250 give a total of 750 and a commission of Floor(7.5) = 7.
        commission.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(115).msg, System.Math.Floor((double)(num * chouShui) * 0.01));
    }

    void SellAll()
    {
        number.text = max.ToString();
        // Only the count is filled in; the price keeps whatever value was already entered.
        num = max;
        UpdateText();
    }

    void Up()
    {
        // A zero count or zero price blocks the request and shows a tip instead.
        if (num * chouShui == 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(140).msg);
        }
        else
        {
            // The raw field text is sent rather than num and chouShui, so the server receives the
            // clamped values exactly as shown.
            HttpHelper.Instance.requestConsign<string>("InterfaceQpApi/Knapsack/SetMySalePropToGamer.aspx", OnGetResult, MainUI.LoginMsg.dwUserID.ToString(), propId.ToString(),number.text,sellPrice.text,string.Empty,string.Empty);
        }
    }
    

    void OnGetResult(HttpConvert convert)
    {
        TipsBox.Instance.ShowTipsBox(convert.msg);
        if (convert.code == 0)
        {
            // The trading house's sell tab opens this panel; the bag is refreshed only when shown.
            if (UIManager.Instance.IsShowUIForm("Bag"))
            {
                Bag.Instance.RefreshBag();
            }
            else if (UIManager.Instance.IsShowUIForm("AuctionPanel"))
            {
                AuctionPanel.Instance.bagContent.Show();
            }
        }
    }

    protected override void OnPanelHide()
    {
        // Hiding the panel asks UIManager to remove the form by name.
        UIManager.Instance.RemoveUIForm("ConsignPanel");
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ConsignPanel");
    }
}
