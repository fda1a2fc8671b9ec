/*
 * Sells one bag item to the system: either a prop in a chosen quantity or a single piece of
 * equipment. The caller passes the sell type, table id, quantity limit, server id and quality
 * through SetData. OnFormShown reads those stored values to fill the icon, quality frame, name and
 * unit price from the data tables. Quantity edits and the max button keep num and the displayed
 * total in step. The sell button posts a request, and its reply shows a tip, refreshes the bag on
 * success and closes the panel.
 */
using UnityEngine;
using FairyGUI;

public class SellPanel : BaseUIForm
{
    GLoader icon;    //图标
    GTextField name;  //名称
    GTextInput number;    //数量
    GButton jishou;     //最大数量
    GTextField price;    //价格
    GButton up;       //上架
    GLoader quality;    //品质边框

    int backId;       //背包里面的id
    int max;        //数量
    int sellPrice;  //价格
    int roleId;        //服务器需要的id
    /// <summary>
    /// Works with sellPrice: every total shown and the zero check before selling use num times
    /// sellPrice.
    /// </summary>
    int num;               //选择的数量，发送服务器
    int pz;                 //品质
    SellType mType;       //卖的类型

    static SellPanel instance;
    public static SellPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SellPanel();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = FairyGUI.UIPackage.CreateObject("BagPackage", "sell").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent g = contentPane.GetChild("Content").asCom;
        icon = g.GetChild("icon").asLoader;
        quality = g.GetChild("box").asLoader;
        name = g.GetChild("name").asTextField;
        number = g.GetChild("number").asTextInput;
        jishou = g.GetChild("jishou").asButton;
        price = g.GetChild("TotalPrice").asTextField;
        up = g.GetChild("buy").asButton;
        g.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        number.onChanged.Set(change);
        jishou.onClick.Set(GetJishou);
        up.onClick.Set(UpToShelves);
    }

    /// <summary>
    /// Arguments are positional: sell type, table id, max quantity, server id, quality. Any
    /// argument left out keeps the value already stored on this instance.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            mType = (SellType)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            backId = (int)arvgs[1];
        }
        if (arvgs.Length > 2)
        {
            max = (int)arvgs[2];
        }
        if (arvgs.Length > 3)
        {
            roleId = (int)arvgs[3];
        }
        if (arvgs.Length > 4)
        {
            pz = (int)arvgs[4];
        }
    }



    protected override void OnFormShown()
    {
        base.OnFormShown();
        // Props start with no quantity, so the total reads zero and selling is blocked until a
        // quantity is entered. Any other sell type leaves the previous contents on screen.
        if (mType == SellType.Prop)
        {
            number.text = string.Empty;
            num = 0;
            PropTable table = LoadTables.GetInstance().GetValue<PropTable>(backId);
            icon.url = string.Format("ui://HuluUi/{0}", table.Pic);
            quality.url = string.Format("ui://BagPackage/pz_box{0}", table.Quality);
            name.text = table.PropName;
            sellPrice = table.Sell;
            Price();
        }
        else if (mType == SellType.Equipment)
        {
            // Equipment is sold one piece at a time. The unit price comes from the prop row the
            // equipment points to, while the frame uses the quality passed in rather than a table
            // value.
            number.text = "1";
            num = 1;
            EquipmentListTable equipment = LoadTables.GetInstance().GetValue<EquipmentListTable>(backId);
            PropTable table = LoadTables.GetInstance().GetValue<PropTable>(equipment.PropID);
            quality.url = string.Format("ui://BagPackage/pz_box{0}", pz);
            icon.url = string.Format("ui://HuluUi/{0}", equipment.EPIcon);
            name.text = equipment.Name;
            sellPrice = table.Sell;
            Price();
        }
    }

    void change()
    {
        // Empty text keeps the last quantity; other text that is not a number gives none. Only the
        // upper limit is enforced, so typing 12 with a max of 5 shows 5.
        int parsed;
        if (int.TryParse(number.text, out parsed))
        {
            if (parsed > max)
            {
                number.text = max.ToString();
            }
            // Parses the text again after the clamp, so num always matches what is displayed.
            num = int.Parse(number.text);
        }
        else if (number.text != string.Empty)
        {
            num = 0;
        }
        Price();
    }

    void Price()
    {
        // Table string 114 is formatted with the total; 3 items at a unit price of 20 show 60.
        price.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(114).msg, num * sellPrice);
    }

    //点击最大数量
    void GetJishou()
    {
        number.text = max.ToString();
        // Sets num directly rather than relying on the text change, so the total updates at once.
        num = max;
        Price();
    }

    void UpToShelves()
    {
        // A zero total, whether from no quantity or a zero unit price, sends nothing.
        if (num * sellPrice == 0)
        {
            return;
        }
        if (mType == SellType.Prop)
        {
            // Sends the user id, the server id and the quantity exactly as the text field shows
            // it.
            Singleton<HttpHelper>.Instance.requestSell<string>("InterfaceQpApi/Knapsack/SetMySalePropToSys.aspx", ResponseSell, new string[] { MainUI.LoginMsg.dwUserID.ToString(), roleId.ToString(), number.text});
        }
        else if (mType == SellType.Equipment)
        {
            // Sends no quantity; the user id and server id are the only values passed for
            // equipment.
            Singleton<HttpHelper>.Instance.requestSellEquipment<string>("InterfaceQpApi/Knapsack/EquipmentSell.aspx", ResponseSell, new string[] { MainUI.LoginMsg.dwUserID.ToString(), roleId.ToString() });
        }
    }

    //出售后成功提示
    void ResponseSell(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(198).msg);
            // Takes the sold amount off the limit, so reopening without new SetData offers the
            // rest; selling 4 of 10 leaves 6.
            max -= num;
            Bag.Instance.RefreshBag();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
        // The panel closes whether the sale succeeded or the server returned an error message.
        close();
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("SellPanel");
    }
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SellPanel");
    }
}
