/*
 * Renders one monthly card and its actions. ConstructFromXML binds the children and click
 * handlers; SetData stores the card and its position, then switches the view on IsPay. A card not
 * yet bought shows the price button and purchase gifts, while a bought one shows remaining days,
 * the daily gifts and a claim button greyed once claimed today. Claiming posts to the server and
 * on success shows the rewards and refreshes red dots; paying hands the purchase gifts to the pay
 * component and opens the shop purchase form.
 */
using UnityEngine;
using FairyGUI;
using LitJson;

public class MonthlyCardItem : GComponent
{
    private GLoader icon;

    private GTextField nameStr;

    private GList rewardList;

    private GButton receiveBtn;

    private GButton payBtn;

    private GTextField time;

    private GTextField desc;

    private GObject light;

    private MonthlyCardData itemData;

    /// <summary>
    /// Card position from SetData; 0 selects the first art set and any other value the second, for
    /// the icon, row frames and purchase image.
    /// </summary>
    private int index;

    public MonthlyCardItem()
    {
       
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        nameStr = GetChild("name").asTextField;
        rewardList = GetChild("rewardList").asList;
        receiveBtn = GetChild("get").asButton;
        payBtn = GetChild("Recharge").asButton;
        time = GetChild("time").asTextField;
        desc = GetChild("shuomin").asTextField;
        light = GetChild("light");
        rewardList.itemRenderer = RewardItemRenderer;
        receiveBtn.onClick.Set(ReceiveClick);
        payBtn.onClick.Set(PayBtnClick);
    }

    public void SetData(int _index, MonthlyCardData data)
    {
        itemData = data;
        index = _index;
        icon.url = string.Format("ui://ActivityPackage/{0}", _index == 0 ? "card1" : "card2");
        light.visible = false;
        nameStr.text = data.Name;

        // IsPay 0 shows only the price button and 1 only the claim button, so any other value
        // hides both while still counting as bought for the text and gift list.
        payBtn.visible = data.IsPay == 0 ? true : false;
        desc.text = data.IsPay == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(318).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(319).msg;
        payBtn.title = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(224).msg, data.Price);

        receiveBtn.visible = data.IsPay == 1 ? true : false;
        if (data.IsDayReceive == 0)
        {
            //可领取
            receiveBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(101).msg;
            receiveBtn.grayed = false;
        }
        else
        {
            //已领取
            receiveBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(106).msg;
            receiveBtn.grayed = true;
        }
        time.visible = data.IsPay == 0 ? false : true;
        time.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(227).msg, data.RemainingDay);

        // The row count comes from the list that matches IsPay, and RewardItemRenderer makes the
        // same choice, so each index stays inside the list that set numItems.
        if (data.IsPay == 0)
        {
            rewardList.numItems = data.PayGift.Count;
        }
        else
        {
            rewardList.numItems = data.DayGift.Count;
        }       
    }

    void RewardItemRenderer(int _index, GObject _obj)
    {
        PropTable _prop;
        if (itemData.IsPay == 0)
        {
            _prop = LoadTables.GetInstance().GetValue<PropTable>(itemData.PayGift[_index].GiftID);
            _obj.asCom.GetChild("num").text = itemData.PayGift[_index].GiftNOD.ToString();
        }
        else
        {
            _prop = LoadTables.GetInstance().GetValue<PropTable>(itemData.DayGift[_index].GiftID);
            _obj.asCom.GetChild("num").text = itemData.DayGift[_index].GiftNOD.ToString();
        }
        _obj.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", _prop.Pic);
        _obj.asCom.GetChild("listbox").asLoader.url = string.Format("ui://ActivityPackage/{0}", index == 0 ? "card_listbox1" : "card_listbox2");
        _obj.onClick.Set(()=> {
            TipsBox.Instance.ShowItemTipsPanel(_prop);
        });
    }

    void ReceiveRes(HttpConvert convert)
    {
        if (convert.code == 0)
        {           
            // On success the claim button is greyed here without new card data, and both the main
            // panel and the activity panel recompute their red dots.
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", itemData.DayGift);
            receiveBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(106).msg;
            receiveBtn.grayed = true;

            MainUI.Instance.RefreshRedPoint();
            ActivityPanel.Instance.RefreshMonthlyCardRed();   //处理该处红点
        }       
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void ReceiveClick()      
    {
        // Sends the user id and this card's ActID; the reply is handled by ReceiveRes.
        Singleton<HttpHelper>.Instance.requestReceiveLuckyGift<string>("InterfaceQpApi/Activity/ActivityMonthlyCardReceiveReward.aspx", ReceiveRes, MainUI.LoginMsg.dwUserID.ToString(), itemData.ActID);
    }

    void PayBtnClick()
    {       
        // Puts the purchase gift list on the WechatPay component of the main camera before the
        // shop form opens; this needs Camera.main to exist and to carry that component.
        Camera.main.GetComponent<WechatPay>().gifts = itemData.PayGift; 

        // Arguments are positional: the card image, the string "1", the price as text, the monthly
        // card pay type, the activity id and a fixed frame image.
        UIManager.Instance.ShowUIForms("ShopBuyGold", "ui://HuluUi/" + (index == 0 ? "card1" : "card2"), "1", itemData.Price.ToString(), PayType.MonthlyCard, itemData.ActID, "ui://BagPackage/pz_box4");
    }
}
