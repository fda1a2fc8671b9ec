/*
 * Runs the auction screen as a single lazily created form. OnInit builds the panel from the
 * package, binds the three tab buttons to the buy, sell and history sub-panels, registers for
 * attribute-update events and requests the trade category list. TableFromSever keeps only enabled
 * categories, groups them by AHType and appends each group to table, which other code reads
 * through AuctionTable. Each showing sets the gold display from the login data and passes the buy
 * tab to ClickButton, and each hiding removes the form from the UI manager.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class AuctionPanel : BaseUIForm
{
    private GButton buyButton;
    private GButton bagButton;
    private GButton saledButton;
    GoldContent GoldContent;
    public Auction_buy buyContent;
    public Auction_bag bagContent;
    private Auction_BizHistory Histroy;
    static AuctionPanel instance;
    /// <summary>
    /// Created on first access with Normal mode; every later access returns that same object.
    /// </summary>
    public static AuctionPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AuctionPanel();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }
    /// <summary>
    /// One inner list per AHType of enabled categories, filled only by TableFromSever.
    /// </summary>
    List<List<AuctionTab>> table= new List<List<AuctionTab>>();
    List<string> icontable = new List<string>();
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("BizPackage", "biz").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        buyButton = contentPane.GetChild("dz1").asButton;
        bagButton = contentPane.GetChild("qh1").asButton;
        saledButton = contentPane.GetChild("zl1").asButton;
        buyContent = (Auction_buy)contentPane.GetChild("biz_buy");
        bagContent = ((Auction_bag)contentPane.GetChild("sell"));
        GoldContent = (GoldContent)contentPane.GetChild("gold");
        Histroy= (Auction_BizHistory)contentPane.GetChild("history");
        // The reply is handled in TableFromSever, so AuctionTable stays empty until that callback
        // has run.
        HttpHelper.Instance.requestUIDTime<List<AuctionTab>>("InterfaceQpApi/Knapsack/TradeHouseClassifyList.aspx", TableFromSever, MainUI.LoginMsg.dwUserID.ToString());

        contentPane.GetChild("return").onClick.Set(close);
        buyButton.onClick.Set(BuyShow);
        bagButton.onClick.Set(SellShow);
        saledButton.onClick.Set(HistroyShow);
        // After init, every CMD_GP_UserAttrUpdate event updates the gold display through
        // RefreshMoney.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(RefreshMoney);

    }
    private void RefreshMoney(CMD_GP_UserAttrUpdate Get)
    {
       GoldContent.setValue(Get.GetGoldIngots());
    }
    protected override void FormOnShow()
    {
        base.FormOnShow();
        GoldContent.setValue(MainUI.LoginMsg.lGoldIngots);
        // The buy tab's click handler is BuyShow, so a simulated click here opens the buy
        // sub-panel on each show.
        UIUtility.Instance.ClickButton(buyButton);
    }
    void TableFromSever(HttpConvert sender)
    {
        // A non-zero code shows the server message and leaves table unchanged.
        if (sender.code == 0)
        {
            List<AuctionTab> Modifytable = (List<AuctionTab>)sender.data;
            Dictionary<int, List<AuctionTab>> CopyTable = new Dictionary<int, List<AuctionTab>>();
            for (int i = 0; i < Modifytable.Count; i++)
            {
                // Rows whose Switch is not 1 are dropped. Example: rows with AHType 1, 2 and 1,
                // all Switch 1, give two groups, [first, third] and [second].
                if (Modifytable[i].Switch == 1)
                {
                    if (!CopyTable.ContainsKey(Modifytable[i].AHType))
                    {
                        CopyTable.Add(Modifytable[i].AHType, new List<AuctionTab>());
                    }
                    CopyTable[Modifytable[i].AHType].Add(Modifytable[i]);
                }
            }
            foreach (var item in CopyTable.Values)
            {
                table.Add(item);
            }
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(sender.msg);
        }
    }
    public List<List<AuctionTab>> AuctionTable
    {
        get { return table; }
    }
    protected override void FormOnHide()
    {
        base.FormOnHide();
        UIManager.Instance.RemoveUIForm("AuctionPanel");
    }
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("AuctionPanel");
    }
    void BuyShow()
    {
        buyContent.Show();
    }
    void SellShow()
    {
        bagContent.Show();
    }
    void HistroyShow()
    {
        Histroy.Show();
    }

}

public class AuctionTab
{
    public int ID;
    public int AHType;
    public int SubType;
    public string Name;
    public int AHLevel;
    public int Switch;
}
