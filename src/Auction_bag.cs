using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The sell tab of the trading house: the bag's items that may be listed, and the role's own
/// listings. Picking an item opens ConsignPanel to put it up for sale.
/// </summary>
public class Auction_bag : GComponent
{
    GList bag_list;
    Auction_sellContent saled;
    List<UserPropEntity> items = new List<UserPropEntity>();

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        bag_list = GetChild("bag_list").asList;
        bag_list.itemRenderer = Renderer;
        saled = (Auction_sellContent)GetChild("saled");
    }

    public void Show()
    {
        HttpHelper.Instance.requestUID<List<UserPropEntity>>("InterfaceQpApi/Knapsack/GetMyPropList.aspx", OnBag, MainUI.LoginMsg.dwUserID.ToString());
        saled.Show();
    }

    void OnBag(HttpConvert sender)
    {
        // Only the items the server marks as allowed to be consigned are listed.
        items = sender.data == null ? new List<UserPropEntity>() : ((List<UserPropEntity>)sender.data).FindAll(x => x.IsConsignment == 1);
        bag_list.numItems = items.Count;
    }

    void Renderer(int index, GObject obj)
    {
        ((BagItem)obj).SetItem(index, items[index].Numbers, items[index].PropID, Sell);
    }

    void Sell(int index)
    {
        UIManager.Instance.ShowUIForms("ConsignPanel", items[index].PropID, items[index].Numbers);
    }
}
