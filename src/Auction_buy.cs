/*
 * Lists other players' goods by category and buys them. Show flattens the AuctionTable groups into
 * one tab list and selects the first. Each selection requests up to 200 listings for that tab's
 * AHType and SubType, and the goods renderer wires each row to Buy. Buy confirms the whole
 * listing's price and count, sends the purchase, and a successful reply reloads the current tab.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The goods others list in the trading house, by category (AuctionPanel.AuctionTable); a
/// listing is bought, whole, after a confirm.
/// </summary>
public class Auction_buy : GComponent
{
    GList type_list;
    GList goods_list;
    List<AuctionTab> tabs = new List<AuctionTab>();
    List<SellPropData> goods = new List<SellPropData>();
    /// <summary>
    /// Tab index to reload after a purchase; it is set on each selection.
    /// </summary>
    int curTab;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        type_list = GetChild("type_list").asList;
        goods_list = GetChild("goods_list").asList;
        type_list.itemRenderer = TypeRenderer;
        goods_list.itemRenderer = GoodsRenderer;
    }

    public void Show()
    {
        tabs.Clear();
        foreach (List<AuctionTab> group in AuctionPanel.Instance.AuctionTable)
        {
            tabs.AddRange(group);
        }
        type_list.numItems = tabs.Count;
        // With no categories, nothing is selected and no request is sent.
        if (tabs.Count > 0)
        {
            SelectTab(0);
        }
    }

    void TypeRenderer(int index, GObject obj)
    {
        GButton button = obj.asButton;
        button.title = tabs[index].Name;
        // Set rather than Add replaces any handler from an earlier render, since list rows are
        // reused.
        button.onClick.Set(() => SelectTab(index));
    }

    void SelectTab(int index)
    {
        curTab = index;
        type_list.selectedIndex = index;
        HttpHelper.Instance.requestGetAuctionItemList<AuctionShopList>("InterfaceQpApi/Knapsack/GetConsignList.aspx", OnGoods, MainUI.LoginMsg.dwUserID.ToString(), tabs[index].AHType.ToString(), tabs[index].SubType.ToString(), "1", "200");
    }

    void OnGoods(HttpConvert sender)
    {
        // A failed reply keeps the previous goods and only shows its message.
        if (sender.code == 0)
        {
            goods = ((AuctionShopList)sender.data).ShopList ?? new List<SellPropData>();
            goods_list.numItems = goods.Count;
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(sender.msg);
        }
    }

    void GoodsRenderer(int index, GObject obj)
    {
        ((Auction_sellItem)obj).SetData(index, goods[index], Buy);
    }

    void Buy(int index)
    {
        SellPropData data = goods[index];
        TipsBox.Instance.ShowTwoBtnTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(27).msg, data.ShopScore, LoadTables.GetInstance().GetValue<Game_StringTable>(28).msg, data.PropName),
            LoadTables.GetInstance().GetValue<Game_StringTable>(116).msg, string.Empty, string.Empty, () =>
            {
                // Buys data.Numbers, the listing's full count, and sends the stored password with
                // the request.
                HttpHelper.Instance.requestBuyConsign<string>("InterfaceQpApi/Knapsack/SetMyBuySaleProp.aspx", OnBuy, MainUI.LoginMsg.dwUserID.ToString(), data.RID.ToString(), data.Numbers.ToString(), PlayerPrefs.GetString("password"));
            });
    }

    void OnBuy(HttpConvert convert)
    {
        TipsBox.Instance.ShowTipsBox(convert.msg);
        if (convert.code == 0)
        {
            SelectTab(curTab);
        }
    }
}
