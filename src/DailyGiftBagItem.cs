/*
 * Shows one purchasable daily gift row. SetData fills it from server data and the DailyRewardTable
 * entry with the same id. buy hands the reward list to the payment component and opens the
 * purchase form, and afterBuy claims the reward and refreshes the activity panel and red dots. The
 * reward renderer, buy and afterBuy all read the data that SetData stores, so SetData must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System.Linq;

public class DailyGiftBagItem : GComponent
{
    GTextField name;
    GLoader icon;
    GList rewardList;
    GButton button;
    GTextField count;
    GLoader zhe;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        name = this.GetChild("name").asTextField;
        icon = this.GetChild("icon").asLoader;
        zhe = this.GetChild("zhe").asLoader;
        count = this.GetChild("count").asTextField;
        rewardList = this.GetChild("rewardList").asList;
        button = this.GetChild("button").asButton;
        button.onClick.Set(buy);
        rewardList.itemRenderer = RewardListItemRenderer;
    }

    DailyGiftBagData data;
    public void SetData(int index, DailyGiftBagData data)
    {
        this.data = data;
        this.name.text = data.name;
        // The remaining count and an active button appear only for status 1; any other status
        // shows 0 and grays the button, which also makes buy do nothing.
        this.count.text = data.status == 1 ? data.leavecount.ToString() : "0";
        this.button.title = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(224).msg, data.money);

        var DailyData = DailyRewardTable.GetById(data.id);
        this.icon.url = string.Format("ui://HuluUi/{0}", DailyData.Pic);
        this.zhe.url = string.Format("ui://ActivityPackage/{0}", DailyData.OffPic);

        this.button.grayed = data.status == 1 ? false : true;

        this.rewardList.numItems = data.items.Count;
    }

    void RewardListItemRenderer(int index, GObject gobject)
    {
        GiftBagRewardItem item = (GiftBagRewardItem)gobject;
        item.SetData(data.items[index]);
    }

    void buy()
    {
        if (button.grayed == false)
        {
            // Copies the rewards into a new List<Gift> (ItemReward derives from Gift) and stores
            // it on the WechatPay component of the main camera before the purchase form opens.
            List<Gift> gifts = new List<Gift>();
            for (int i = 0; i < data.items.Count; i++)
            {
                gifts.Add(data.items[i]);
            }
            Camera.main.GetComponent<WechatPay>().gifts = gifts;
            UIManager.Instance.ShowUIForms("ShopBuyGold", string.Format("ui://HuluUi/{0}", DailyRewardTable.GetById(data.id).Pic), "1", data.money.ToString(), PayType.DailyGiftBag, data.id, "ui://BagPackage/pz_box4", data.name);
        }
    }

    public void afterBuy()
    {
        // On response code 1, shows copies of the rewards, re-runs ActivityPanel.clickTab for the
        // daily gift type, and refreshes the main UI and daily gift red dots.
        HttpHelper.Instance.requestReceiveDailyGiftBag<string>("charge/GetDayChargeAward.aspx", (HttpConvert info) =>
        {
            if (info.code == 1)
            {
                List<Gift> gifts = data.items.Select(a => new Gift() { GiftID = a.GiftID, GiftNOD = a.GiftNOD }).ToList();
                UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
                ActivityPanel.Instance.clickTab((int)RedDotType.DailyGift);
                MainUI.Instance.RefreshRedPoint();
                ActivityPanel.Instance.RefreshDailyGiftBagRed();
            }
        }, MainUI.LoginMsg.dwUserID.ToString(), data.id);
    }
}
