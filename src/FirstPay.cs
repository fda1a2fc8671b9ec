/*
 * Pages through first-charge gift entries fetched from the server. Refresh fetches the list,
 * getFirstPayType picks the entry to show when none was passed in, and SetData() renders that
 * entry's pictures, rewards and button. The button either starts a channel payment for an unpaid
 * entry or claims the rewards of a paid, unclaimed one; after a claim the list is fetched again.
 * rightClick is the shared index into data used by the arrows, the renderer and the button
 * handler.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class FirstPay : BaseUIForm
{
    private GButton closeButton;
    GList rewardList;
    GButton button;
    GLoader icon;
    GLoader title;
    GLoader content;
    GLoader bgbox;

    GButton left;
    GButton right;
    private GameObject anllow;

    List<Gift> items;
    List<LuckyGiftData> data;
    FirstRechargeTable first;

    static FirstPay _Instance;
    public static new FirstPay Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new FirstPay();
                _Instance.FormMode = UIFormMode.Popup;
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Index of the entry on screen; -1 means choose automatically after the next fetch.
    /// </summary>
    private int rightClick;
    AndroidJavaObject jo;
    protected override void OnInit()
    {
        // Holds the current Android activity, which WeChaPay later hands to the native payment
        // object.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");


        contentPane = UIPackage.CreateObject("ActivityPackage", "FirstPay").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent body = this.contentPane.GetChild("Content").asCom;
        closeButton = body.GetChild("closeButton").asButton;
        rewardList = body.GetChild("rewardList").asList;
        button = body.GetChild("button").asButton;
        icon = body.GetChild("icon").asLoader;
        title = body.GetChild("title").asLoader;
        content = body.GetChild("content").asLoader;
        bgbox = body.GetChild("bgbox").asLoader;
        left = contentPane.GetChild("left").asButton;
        right = contentPane.GetChild("right").asButton;
        // The effect starts hidden and is shown only for a claimable entry.
        anllow = UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_beilv", body.GetChild("effect").asGraph, Vector3.zero, new Vector3(56, 56, 56), Vector3.zero, false, true);
        anllow.SetActive(false);

        rewardList.itemRenderer = RewardItemRenderer;
        button.onClick.Set(OnClickButton);
        closeButton.onClick.Set(close);
        // The arrows step rightClick and clamp it to 0..data.Count-1, so pressing past either end
        // re-renders the same entry.
        left.onClick.Set(() =>
        {
            rightClick--;
            if (rightClick < 0)
                rightClick = 0;
            SetData();
        });
        right.onClick.Set(() =>
        {
            rightClick++;
            if (rightClick >= data.Count)
                rightClick = data.Count - 1;
            SetData();
        });
    }

    /// <summary>
    /// A single argument selects the entry index directly; any other argument count leaves -1 for
    /// automatic choice.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length == 1)
            this.rightClick = (int)arvgs[0];
        else
            rightClick = -1;
    }

    protected override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    public void Refresh()
    {
        HttpHelper.Instance.requestUIDTime<List<LuckyGiftData>>("InterfaceQpApi/Activity/ActivityFirstChargeNextGear.aspx", (HttpConvert info) =>
        {
            // A null list closes the popup instead of rendering anything.
            if (info.data == null)
            {
                //这里应该不会
                close();
                return;
            }
            this.data = (List<LuckyGiftData>)info.data;

            getFirstPayType();

            SetData();
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// With no index given, picks the first entry that is paid but unclaimed, or still unpaid, and
    /// falls back to 0. Example: entries (paid, claimed), (paid, unclaimed), (unpaid) give index 1.
    /// An index that is already set is kept across fetches.
    /// </summary>
    void getFirstPayType()
    {
        if (this.rightClick == -1)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].IsPay == 1 && data[i].IsRecord == 0)
                {
                    this.rightClick = i;
                    return;
                }
                else if (data[i].IsPay == 0)
                {
                    rightClick = i;
                    return;
                }
            }
            rightClick = 0;
        }
    }

    void SetData()
    {
        // first must be set before numItems below, because RewardItemRenderer reads
        // first.GoodsPic.
        first = FirstRechargeTable.GetById(data[rightClick].ActID);

        icon.url = string.Format("ui://ActivityPackage/{0}", first.Pic1);
        title.url = string.Format("ui://ActivityPackage/{0}", first.Pic2);
        content.url = string.Format("ui://ActivityPackage/{0}", first.Pic3);
        bgbox.url = string.Format("ui://ActivityPackage/{0}", first.BackPic);

        items = data[rightClick].Gift;
        rewardList.numItems = items.Count;
        anllow.SetActive(false);
        // An unpaid entry shows the price label; a paid, unclaimed entry shows the claim label and
        // the effect; a paid, claimed entry fetches the list again.
        if (data[rightClick].IsPay == 0)
        {
            button.grayed = false;
            button.title = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(224).msg, first.Price);
        }
        else if (data[rightClick].IsRecord == 0)
        {
            anllow.SetActive(true);
            button.grayed = false;
            button.title = LoadTables.GetInstance().GetValue<Game_StringTable>(101).msg;
        }
        else
        {
            Refresh();
        }
    }

    void RewardItemRenderer(int index, GObject gobject)
    {
        GComponent item = gobject.asCom;
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(items[index].GiftID);
        item.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        // The count label is hidden when the quantity is 1.
        item.GetChild("num").visible = items[index].GiftNOD == 1 ? false : true;
        item.GetChild("num").text = items[index].GiftNOD.ToString();
        item.GetChild("listbox").asLoader.url = string.Format("ui://ActivityPackage/{0}", first.GoodsPic);
        item.onClick.Set(()=>{ TipsBox.Instance.ShowItemTipsPanel(prop); });
    }

    void OnClickButton()
    {
        if (data[rightClick].IsPay == 0)
        {
            ChannelAbstractFactory.channel.Pay(first.Id, PayType.LuckyGiftBag, first.Price.ToString());
        }
        else if (data[rightClick].IsPay == 1 && data[rightClick].IsRecord == 0)
        {
            HttpHelper.Instance.requestReceiveLuckyGift<List<Gift>>("InterfaceQpApi/Activity/ActivityFirstChargeNextGearReceiveReward.aspx", (HttpConvert info) =>
            {
                // This endpoint reports success with code 0, while ReceiveFirstPay treats code 1
                // as success.
                if (info.code == 0)
                {
                    UIManager.Instance.ShowUIForms("ReceiveRewardPanel", items);
                    Refresh();
                }
                else
                    TipsBox.Instance.ShowTipsBox(info.msg);
            }, MainUI.LoginMsg.dwUserID.ToString(), data[rightClick].ActID);
        }
    }
    void CallbackMethString(HttpMsg info)
    {
        if (info.code == 0)
        {
            // The payload is split on '#': the first part is stored as the pay list id, and the
            // second is JSON for the payment parameters, as in "id#{...}".
            string[] strArry = info.data.ToString().Split('#');
            UIUtility.Instance.payListId = strArry[0];
            UIUtility.Instance.payType = PayType.LuckyGiftBag;


            var data = JsonConvert.DeserializeObject<WechatPayMsg>(strArry[1]);
            WeChaPay(data);
        }
        else
            TipsBox.Instance.ShowTipsBox(info.msg);
    }
    void WeChaPay(WechatPayMsg wechatPayMsg)
    {
        Debug.Log("unity Call weChaPay");
        AndroidJavaObject weChaPay = new AndroidJavaObject("com.QYCompany.HLW.WxActivity");
        weChaPay.Call("OnInit", jo);
        // Passes the seven payment fields as one string array in this fixed order, after OnInit
        // has given the Java object the current activity.
        weChaPay.Call("weChaPay", new string[] { wechatPayMsg.appid, wechatPayMsg.partnerid, wechatPayMsg.prepayid,
        wechatPayMsg.noncestr,wechatPayMsg.timestamp,wechatPayMsg.sign,wechatPayMsg.package });
    }

    void ReceiveFirstPay(HttpConvert info)
    {
        if (info.code == 1)
        {
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", items);
            Refresh();
        }
        else
            TipsBox.Instance.ShowTipsBox(info.msg);
    }


    #region 按钮事件
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("FirstPay");
    }
    #endregion
    protected override void OnHide()
    {
        UIManager.Instance.RemoveUIForm("FirstPay");
    }
}

public class FirstPayData
{
    public int status;

    public string giftid;

    public List<ItemReward> items;
}

/// <summary>
/// Exposes GiftID and GiftNOD under the names propid and propnum, so code using either pair of
/// names reads and writes the same Gift fields.
/// </summary>
public class ItemReward : Gift {
    public int propid { get { return GiftID; } set { this.GiftID = value; } }

    public int propnum { get { return GiftNOD; } set { this.GiftNOD = value; } }
}

/// <summary>
/// IsPay and IsRecord are compared against 0 and 1 to choose the entry's button state and which
/// entry to show first.
/// </summary>
public class LuckyGiftData
{
    public int IsRecord;
    public int IsPay;
    public string ActID;
    public string Name;
    public int Price;
    public List<Gift> Gift;
}
