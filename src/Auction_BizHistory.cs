/*
 * Lists the role's past trades. Show requests up to 200 records from the first page, and OnRecords
 * stores them and sizes the list. The renderer fills each row as an Auction_sellItem with no buy
 * action.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The role's past trades in the trading house.
/// </summary>
public class Auction_BizHistory : GComponent
{
    GList history_list;
    List<SellPropData> records = new List<SellPropData>();

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        history_list = GetChild("history_list").asList;
        history_list.itemRenderer = Renderer;
    }

    public void Show()
    {
        HttpHelper.Instance.requestGetSellAuctionItemList<AuctionShopList>("InterfaceQpApi/Knapsack/GetMyConsignRecord.aspx", OnRecords, MainUI.LoginMsg.dwUserID.ToString(), "1", "200");
    }

    void OnRecords(HttpConvert sender)
    {
        // A failed reply or missing list gives an empty list, so the rows clear instead of
        // erroring.
        records = sender.code == 0 && sender.data != null ? ((AuctionShopList)sender.data).ShopList ?? new List<SellPropData>() : new List<SellPropData>();
        history_list.numItems = records.Count;
    }

    void Renderer(int index, GObject obj)
    {
        ((Auction_sellItem)obj).SetData(index, records[index], null);
    }
}
