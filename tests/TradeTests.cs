using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;
using static TestGame;

public class TradeTests
{
    public TradeTests()
    {
        Reset();
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 500, lGameVIPLV = 1 };
    }

    private static string Bag { get { return Pane("Bag") + "Content/mybag/"; } }

    /// <summary>
    /// The bag lists the first tab's items from the stand-in; using several opens the count popup,
    /// and its use sends the count and reads the bag again.
    /// </summary>
    [Fact]
    public void BagListsItemsAndUsingSendsTheCountAndReloads()
    {
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");

        Assert.Contains("小宝箱", Text(Bag + "ItemName"));
        Assert.Equal(string.Empty, Text(Bag + "ItemList/1/Count"));
        Assert.Equal("ui://BagPackage/bb_gezi1", ((GLoader)Player.Find(Bag + "ItemList/2/box")).url);
        Assert.Equal(24, ((GList)Player.Find(Bag + "ItemList")).numItems);

        Player.Click(Bag + "use");
        Assert.True(UIManager.Instance.IsShowUIForm("UsePropPanel"));
        Player.Click(Pane("UsePropPanel") + "Content/add");
        Player.Click(Pane("UsePropPanel") + "Content/add");
        Player.Click(Pane("UsePropPanel") + "Content/use");
        Player.Frames(5);

        Assert.Equal("uid=10001&propId=3001&num=3", Requests("User/UserOpenTreasureBox").Single());
        Assert.True(Requests("Knapsack/GetMyPropList").Count >= 2);
    }

    /// <summary>
    /// Each tab lists only the items whose BelongTab is its own; gift packs (UseStatus 3) are left
    /// out of the second.
    /// </summary>
    [Fact]
    public void BagTabsFilterItemsByTheirTab()
    {
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");

        Player.Click(Pane("Bag") + "Content/table_list/1");
        Assert.Equal("30", Text(Bag + "ItemList/0/Count"));
        Assert.Equal("ui://BagPackage/bb_gezi1", ((GLoader)Player.Find(Bag + "ItemList/1/box")).url);

        Player.Click(Pane("Bag") + "Content/table_list/2");
        Assert.Contains("赤灵狐", Text(Bag + "ItemName"));
    }

    /// <summary>
    /// The grid always has spare rows: 24 cells up to 12 items, else the rows of the items plus
    /// three (four when the last row is partly filled).
    /// </summary>
    [Fact]
    public void BagGridKeepsSpareRows()
    {
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");
        GList list = (GList)Player.Find(Bag + "ItemList");

        global::Bag.Instance.bagContent.SetData(Enumerable.Range(0, 13).Select(i => new UserPropEntity { PropID = 3001, Numbers = 1 }).ToList());
        Assert.Equal(28, list.numItems);
        global::Bag.Instance.bagContent.SetData(Enumerable.Range(0, 16).Select(i => new UserPropEntity { PropID = 3001, Numbers = 1 }).ToList());
        Assert.Equal(28, list.numItems);
        global::Bag.Instance.bagContent.SetData(Enumerable.Range(0, 17).Select(i => new UserPropEntity { PropID = 3001, Numbers = 1 }).ToList());
        Assert.Equal(32, list.numItems);
    }

    /// <summary>
    /// Selling to the system: nothing typed sends nothing; a count above what is held is cut to
    /// it, the total is count × the item's price, and the sale is sent with the bag id.
    /// </summary>
    [Fact]
    public void SellCutsTheCountToWhatIsHeldAndSendsIt()
    {
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");

        Player.Click(Bag + "sell");
        Player.Click(Pane("SellPanel") + "Content/buy");
        Assert.Empty(Requests("Knapsack/SetMySalePropToSys"));

        Player.Type(Pane("SellPanel") + "Content/number", "9");
        Assert.Equal("5", Text(Pane("SellPanel") + "Content/number"));
        Assert.Equal(string.Format(Msg(114), 250), Text(Pane("SellPanel") + "Content/TotalPrice"));
        Player.Click(Pane("SellPanel") + "Content/buy");

        Assert.Equal("uid=10001&id=501&num=5", Requests("Knapsack/SetMySalePropToSys").Single());
        Assert.Equal(Msg(198), Text("TipsBox/TipsBox/tips"));
    }

    /// <summary>
    /// A sell quantity that is not a number, such as a lone "-", counts as none: the total shows 0
    /// and the sale sends nothing.
    /// </summary>
    [Fact]
    public void SellTakesAQuantityThatIsNotANumberAsNone()
    {
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");
        Player.Click(Bag + "sell");

        Player.Type(Pane("SellPanel") + "Content/number", "3");
        Player.Type(Pane("SellPanel") + "Content/number", "-");
        Assert.Equal(string.Format(Msg(114), 0), Text(Pane("SellPanel") + "Content/TotalPrice"));
        Player.Click(Pane("SellPanel") + "Content/buy");
        Assert.Empty(Requests("Knapsack/SetMySalePropToSys"));
    }

    /// <summary>
    /// Selling gear from the bag's gear tab shows its name and its prop's price for the one piece,
    /// and sends the sale by the gear's id.
    /// </summary>
    [Fact]
    public void SellingGearShowsItsNameAndPriceAndSendsIt()
    {
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");
        Player.Click(Pane("Bag") + "Content/table_list/3");
        Until(() => (Text(Bag + "ItemName2") ?? string.Empty).Contains("玄铁甲"));

        Player.Click(Bag + "bt_sell");
        Assert.Equal("玄铁甲", Text(Pane("SellPanel") + "Content/name"));
        Assert.Equal(string.Format(Msg(114), 300), Text(Pane("SellPanel") + "Content/TotalPrice"));
        Player.Click(Pane("SellPanel") + "Content/buy");
        Assert.Equal("uid=10001&eid=12", Requests("Knapsack/EquipmentSell").Single());
    }

    /// <summary>
    /// Break-down sends the tiers ticked, in the order ticked: the saved one unticked, another ticked.
    /// </summary>
    [Fact]
    public void ResolveSendsTheTickedTiers()
    {
        PlayerPrefs.SetString("RESOLVEQUALITY", "1");
        UIManager.Instance.ShowUIForms("Bag");
        Until(() => Text(Bag + "ItemList/0/Count") == "5");

        Player.Click(Bag + "yijianFJ");
        Player.Click(Pane("ResolvePanel") + "Content/checkBtn3");
        Player.Click(Pane("ResolvePanel") + "Content/checkBtn4");
        Player.Click(Pane("ResolvePanel") + "Content/checkBtn1");
        Player.Click(Pane("ResolvePanel") + "Content/confirm");

        Assert.Equal("uid=10001&quality=3,4", Requests("battery/FairyRelease").Last());
        Assert.Equal("3,4", PlayerPrefs.GetString("RESOLVEQUALITY"));
    }

    /// <summary>
    /// The shop's tabs are the switched-on MallTypeTable rows but Id 99; a tab's goods come in
    /// OrderNo order, and a purchase with game money sends the count (at most the limit) and
    /// shows the answer.
    /// </summary>
    [Fact]
    public void ShopListsGoodsAndBuysThemWithGameMoney()
    {
        UIManager.Instance.ShowUIForms("Shop", 1);
        Assert.Equal(7, ((GList)Player.Find(Pane("Shop") + "Content/table_list")).numItems);
        Assert.Equal("小宝箱", Text(Pane("Shop") + "Content/ItemList_jb/0/name"));
        Assert.Equal("800", Text(Pane("Shop") + "Content/ItemList_jb/0/price"));
        Assert.Equal("ui://HuluUi/icon_yb", ((GLoader)Player.Find(Pane("Shop") + "Content/ItemList_jb/1/moneyIcon")).url);

        Player.Click(Pane("Shop") + "Content/ItemList_jb/0/buy");
        for (int i = 0; i < 8; i++)
        {
            Player.Click(Pane("BuyNumTipsUI") + "Content/add");
        }
        Assert.Equal("5", Text(Pane("BuyNumTipsUI") + "Content/number"));
        Assert.Equal("4000", Text(Pane("BuyNumTipsUI") + "Content/price"));
        Player.Click(Pane("BuyNumTipsUI") + "Content/confirm");

        Assert.Equal("shopId=10001&num=5&uid=10001", Requests("sysshop/shopbuy").Last());
        Assert.Equal("购买成功", Text("TipsBox/TipsBox/tips"));
    }

    /// <summary>
    /// Ingots cost real money: an offer still unpaid gives double, and paying goes through the
    /// channel, whose stand-in answers unpaid.
    /// </summary>
    [Fact]
    public void IngotsArePaidThroughTheChannelAndComeBackUnpaid()
    {
        UIManager.Instance.ShowUIForms("Shop", 5);
        Until(() => Text(Pane("Shop") + "Content/ItemList_jb/1/Count") == "300");
        Assert.Equal("120", Text(Pane("Shop") + "Content/ItemList_jb/0/Count"));
        Assert.True(Player.Find(Pane("Shop") + "Content/ItemList_jb/0/double").visible);
        Assert.False(Player.Find(Pane("Shop") + "Content/ItemList_jb/1/double").visible);

        Player.Click(Pane("Shop") + "Content/ItemList_jb/0/buy");
        Assert.Equal(string.Format(Msg(224), 6), Text(Pane("ShopBuyGold") + "Content/price"));
        Player.Click(Pane("ShopBuyGold") + "Content/buy");
        Player.Frames(5);

        Assert.Equal(Msg(1005), Text("TipsBox/TipsBox/tips"));
        Assert.False(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));
    }

    /// <summary>
    /// First top-up shows the first tier not yet claimed: unpaid, its price goes to the channel
    /// and comes back unpaid; the next tier, paid, is claimed by its ActID.
    /// </summary>
    [Fact]
    public void FirstPayBuysUnpaidTiersAndClaimsPaidOnes()
    {
        UIManager.Instance.ShowUIForms("FirstPay");
        Assert.Equal(string.Format(Msg(224), 6), Text(Pane("FirstPay") + "Content/button"));
        Player.Click(Pane("FirstPay") + "Content/button");
        Player.Frames(5);
        Assert.Equal(Msg(1005), Text("TipsBox/TipsBox/tips"));

        Player.Click(Pane("FirstPay") + "right");
        Assert.Equal(Msg(101), Text(Pane("FirstPay") + "Content/button"));
        Player.Click(Pane("FirstPay") + "Content/button");
        Assert.Equal("uid=10001&actId=702", Requests("Activity/ActivityFirstChargeNextGearReceiveReward").Last());
    }

    /// <summary>
    /// Monthly cards come shortest first; a bought card's daily reward is claimed by its ActID
    /// and its button then shows claimed.
    /// </summary>
    [Fact]
    public void MonthlyCardsSortByLengthAndClaimTheDailyReward()
    {
        UIManager.Instance.ShowUIForms("Shop", 12);
        string card = Pane("Shop") + "Content/CardList/0/";
        Assert.Equal("周卡", Text(card + "name"));
        Assert.False(Player.Find(card + "Recharge").visible);

        Player.Click(card + "get");
        Assert.Equal("uid=10001&actId=801", Requests("Activity/ActivityMonthlyCardReceiveReward").Last());
        Assert.Equal(Msg(106), Text(card + "get"));
        Assert.True(Player.Find(card + "get").grayed);
    }

    private static string Biz { get { return Pane("AuctionPanel"); } }

    /// <summary>
    /// The trading house lists the switched-on categories and their goods; a good is bought by
    /// its listing id after a confirm.
    /// </summary>
    [Fact]
    public void AuctionListsGoodsAndBuysOne()
    {
        UIManager.Instance.ShowUIForms("AuctionPanel");
        Assert.Equal(2, ((GList)Player.Find(Biz + "biz_buy/type_list")).numItems);
        Assert.Equal("鱼雷", Text(Biz + "biz_buy/goods_list/0/iconName"));
        Assert.Equal("800", Text(Biz + "biz_buy/goods_list/0/price"));

        Player.Click(Biz + "biz_buy/goods_list/0");
        Player.Click(Pane("TipsBox") + "ok");

        Assert.StartsWith("uid=10001&rid=9001&num=2&password=", Requests("Knapsack/SetMyBuySaleProp").Last());
    }

    /// <summary>
    /// The sell tab lists the items that may be consigned and the role's listings, soonest to
    /// expire first; selling nothing shows the consign panel's hint, a sale sends count and price,
    /// and a listing is taken down by its id.
    /// </summary>
    [Fact]
    public void AuctionSellsAndCancelsListings()
    {
        UIManager.Instance.ShowUIForms("AuctionPanel");
        Player.Click(Biz + "qh1");
        Assert.Equal(3, ((GList)Player.Find(Biz + "sell/bag_list")).numItems);
        Assert.Equal("灵石", Text(Biz + "sell/saled/saled_list/0/iconName"));
        Assert.Contains("灵石", Text(Biz + "sell/saled/saled_info/ItemName"));

        Player.Click(Biz + "sell/bag_list/0");
        Player.Click(Pane("ConsignPanel") + "sell");
        Assert.Equal(Msg(140), Text("TipsBox/TipsBox/tips"));
        Player.Type(Pane("ConsignPanel") + "number", "8");
        Player.Type(Pane("ConsignPanel") + "price_num", "150");
        Assert.Equal("5", Text(Pane("ConsignPanel") + "number"));
        Assert.Equal(string.Format(Msg(114), 750), Text(Pane("ConsignPanel") + "TotalPrice"));
        Assert.Equal(string.Format(Msg(115), 7), Text(Pane("ConsignPanel") + "Commission"));
        Player.Click(Pane("ConsignPanel") + "sell");
        Assert.Equal("uid=10001&propId=3001&num=5&price=150&remark=&password=", Requests("Knapsack/SetMySalePropToGamer").Last());

        Player.Click(Biz + "sell/saled/saled_info/cancel");
        Player.Click(Pane("TipsBox") + "ok");
        Assert.Equal("uid=10001&rid=9102", Requests("Knapsack/SetMySalePropToGamerRevoke").Last());
    }

    /// <summary>
    /// A consign quantity that is not a number, such as a lone "-", counts as none: the total shows
    /// 0 and the sale is refused with the hint.
    /// </summary>
    [Fact]
    public void ConsignTakesAQuantityThatIsNotANumberAsNone()
    {
        UIManager.Instance.ShowUIForms("AuctionPanel");
        Player.Click(Biz + "qh1");
        Player.Click(Biz + "sell/bag_list/0");

        Player.Type(Pane("ConsignPanel") + "price_num", "150");
        Player.Type(Pane("ConsignPanel") + "number", "3");
        Player.Type(Pane("ConsignPanel") + "number", "-");
        Assert.Equal(string.Format(Msg(114), 0), Text(Pane("ConsignPanel") + "TotalPrice"));
        Player.Click(Pane("ConsignPanel") + "sell");
        Assert.Equal(Msg(140), Text("TipsBox/TipsBox/tips"));
    }

    /// <summary>
    /// Each header sorts the listings, up on the first click and down on the next; the other
    /// headers' arrows are cleared.
    /// </summary>
    [Fact]
    public void AuctionListingsSortByTheClickedHeader()
    {
        UIManager.Instance.ShowUIForms("AuctionPanel");
        Player.Click(Biz + "qh1");
        string saled = Biz + "sell/saled/";

        Player.Click(saled + "Price");
        Assert.Equal("60", Text(saled + "saled_list/0/price"));
        Player.Click(saled + "Price");
        Assert.Equal("120", Text(saled + "saled_list/0/price"));
        Assert.Equal("ui://BizPackage/Arrow_down", ((GLoader)Player.Find(saled + "Price/Arrow")).url);

        Player.Click(saled + "quality");
        Assert.Equal("灵石", Text(saled + "saled_list/0/iconName"));
        Assert.Equal(string.Empty, ((GLoader)Player.Find(saled + "Price/Arrow")).url);
    }
}
