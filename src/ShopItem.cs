using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// One good of a shop list: its picture, name, count and price. Goods paid with the game's money
/// are bought through the count popup and the shop's request; ingots are paid with real money
/// through the channel.
/// </summary>
public class ShopItem : GComponent
{
    GLoader icon;
    GTextField nameText;
    GTextField count;
    GLoader moneyIcon;
    GTextField price;
    GObject doubleTag;
    GButton buyBtn;
    System.Action buy;

    /// <summary>
    /// The item of a money type whose id differs from the type: ingots 9, match points 12 and arena
    /// points 13. The others, such as gold (1), are the item of their own id.
    /// </summary>
    static readonly Dictionary<int, int> moneyProps = new Dictionary<int, int> { { 3, 9 }, { 7, 12 }, { 8, 13 } };

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        nameText = GetChild("name").asTextField;
        count = GetChild("Count").asTextField;
        moneyIcon = GetChild("moneyIcon").asLoader;
        price = GetChild("price").asTextField;
        doubleTag = GetChild("double");
        buyBtn = GetChild("buy").asButton;
        buyBtn.onClick.Set(() => buy());
    }

    /// <summary>
    /// A good of the shop's list, paid in its MoneyType and bought in a chosen count.
    /// </summary>
    public void setItem(int index, int type, SysShopData data)
    {
        int moneyId;
        if (!moneyProps.TryGetValue(data.MoneyType, out moneyId))
        {
            moneyId = data.MoneyType;
        }
        SetLook(data.PropID, data.ShopName, data.Numbers, FishingUtility.GetMoneyIconUrl(moneyId), data.DiscountedPrice.ToString());
        doubleTag.visible = false;
        buyBtn.grayed = false;
        buy = () => UIManager.Instance.ShowUIForms("BuyNumTipsUI", new BuyCountInfo
        {
            tips = data.ShopName,
            moneyType = data.MoneyType,
            price = data.DiscountedPrice,
            maxCount = data.LimitNumber > 0 ? data.LimitNumber : data.MaxNumber,
            confirmCallback = (num) => Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/sysshop/shopbuy.aspx", OnShopBuy,
                new List<string>() { "shopId", "num" }, new List<object>() { data.ShopID, num }, null, MainUI.LoginMsg.dwUserID),
        });
    }

    /// <summary>
    /// Ingots, paid with real money; the first purchase of an offer still unpaid gives the second
    /// count of Num.
    /// </summary>
    public void setItem(int index, int type, MallSecTable data, bool isDouble, string actId, PayType payType)
    {
        int num = data.Num[isDouble && data.Num.Count > 1 ? 1 : 0];
        SetLook(data.PropID, data.Name, num, string.Empty, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(224).msg, data.Price));
        doubleTag.visible = isDouble;
        buyBtn.grayed = false;
        buy = () => UIManager.Instance.ShowUIForms("ShopBuyGold", string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(data.PropID).Pic),
            num.ToString(), data.Price.ToString(), payType, actId, "ui://BagPackage/pz_box4", data.Name);
    }

    /// <summary>
    /// A gift exchanged for NeedPropNum of the item NeedPropName, at most totalnum times.
    /// </summary>
    public void setItem(int index, int type, GiftShopData data)
    {
        SetLook(data.GiftsID, data.GiftsName, 1, FishingUtility.GetMoneyIconUrl(7), data.NeedPropNum.ToString());
        doubleTag.visible = false;
        buyBtn.grayed = data.totalnum <= 0;
        buy = () =>
        {
            if (buyBtn.grayed)
            {
                return;
            }
            UIManager.Instance.ShowUIForms("BuyNumTipsUI", new BuyCountInfo
            {
                tips = data.GiftsName,
                moneyType = 7,
                price = data.NeedPropNum,
                maxCount = data.totalnum,
                confirmCallback = (num) => Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/sysshop/GiftsExchange.aspx", OnShopBuy,
                    new List<string>() { "giftsId", "num" }, new List<object>() { data.GiftsID, num }, null, MainUI.LoginMsg.dwUserID),
            });
        };
    }

    /// <summary>
    /// A good of the points shop, bought once a day; a discount (DiscountNumber above 0) is its
    /// price instead of CPrice.
    /// </summary>
    public void setItem(int index, int type, RingShopInfo data)
    {
        int cost = data.DiscountNumber > 0 ? data.DiscountNumber : data.CPrice;
        SetLook(data.PropID, data.PropName, data.PropNumber, FishingUtility.GetMoneyIconUrl(data.CPropID), cost.ToString());
        doubleTag.visible = false;
        buyBtn.grayed = data.BuyStatus;
        buy = () =>
        {
            if (data.BuyStatus)
            {
                return;
            }
            TipsBox.Instance.ShowTwoBtnTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(27).msg, cost, LoadTables.GetInstance().GetValue<PropTable>(data.CPropID).PropName, data.PropName),
                string.Empty, string.Empty, string.Empty, () =>
                {
                    Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/sysshop/BuyRandomShop.aspx", (HttpConvert convert) =>
                    {
                        TipsBox.Instance.ShowTipsBox(convert.msg);
                        if (convert.code == 0)
                        {
                            RingShop.Instance.getShopMsg();
                        }
                    }, new List<string>() { "type", "id" }, new List<object>() { type, data.ID }, null, MainUI.LoginMsg.dwUserID);
                });
        };
    }

    void SetLook(int propId, string name, int num, string moneyUrl, string cost)
    {
        icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(propId).Pic);
        nameText.text = name;
        count.text = num.ToString();
        moneyIcon.url = moneyUrl;
        price.text = cost;
    }

    void OnShopBuy(HttpConvert convert)
    {
        TipsBox.Instance.ShowTipsBox(convert.msg);
        if (convert.code == 0)
        {
            Shop.Instance.RefreshCurrShop();
        }
    }
}
