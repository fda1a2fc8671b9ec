/*
 * Runs a quantity-purchase popup: the player picks a count from 3 up to
 * SelectChY.Instance.maxBuyNum, and the total cost is shown against a coupon balance fetched from
 * the server. SetData must supply the gid and unit price before the form is shown, and UpdatePanel
 * resets the count and starts the balance request. The confirm button sends gid and count to the
 * server; on success SelectChY is refreshed and the popup closes. The change button swaps this
 * popup for the shop on tab type 2.
 */
using FairyGUI;
using UnityEngine;

public class ShopBuyChY : BaseUIForm
{
    /// <summary>
    /// 实例
    /// </summary>
    private static ShopBuyChY _instance;
    /// <summary>
    /// Created on first access and put in popup mode.
    /// </summary>
    public static ShopBuyChY Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopBuyChY();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    private GButton addBtn;
    private GButton jianBtn;
    private GTextField tips;
    private GTextField numberTxt;
    private GTextField goldTxt;
    private GButton yesButton;
    private GTextField ownGold;
    private GButton changeBtn;

    /// <summary>
    /// Sent to the server along with buyNum.
    /// </summary>
    private int gid;
    private int buyNum = 3;

    //一个无限仓的出售价格
    private int unitPrice;
    private long ownedGold;
    private int price;

    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("ShopPackage", "buy_chuyao_tips").asCom;

        UIUtility.Instance.SetUISize(contentPane);

        var content = contentPane.GetChild("Content").asCom;

        content.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(close);

        addBtn = content.GetChild("add").asButton;
        jianBtn = content.GetChild("jian").asButton;
        tips = content.GetChild("tips").asTextField;
        numberTxt = content.GetChild("number").asTextField;
        goldTxt = content.GetChild("gold_num").asTextField;
        yesButton = content.GetChild("cancel").asButton;
        ownGold = content.GetChild("CoinValue").asTextField;
        changeBtn = content.GetChild("change").asButton;

        addBtn.onClick.Set(add);
        jianBtn.onClick.Set(min);
        changeBtn.onClick.Set(() => {
            UIManager.Instance.CloseOrReturnUIForms("ShopBuyChY");
            UIManager.Instance.ShowUIForms("Shop", 2);
        });
        yesButton.onClick.Set(buy);
    }

    /// <summary>
    /// Expects two boxed ints: the gid and the unit price.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        gid = (int)arvgs[0];
        unitPrice = (int)arvgs[1];
    }

    //重置购买到最低金额
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        buyNum = 3;

        // A non-zero response code counts as a balance of 0.
        Singleton<HttpHelper>.Instance.requestUIDTime<LuckyLotteryData>("InterfaceQpApi/Activity/ActivityPrizeDrawView.aspx",
            (a) => {
                if(a.code == 0)
                {
                    ownedGold = ((LuckyLotteryData)a.data).CouponNumber;
                }
                else
                {
                    ownedGold = 0;
                }
                TypeRefresh();
            }
            , MainUI.LoginMsg.dwUserID.ToString());

        // Fills string table entry 459 with the remaining times from SelectChY.
        tips.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(459).msg, SelectChY.Instance.leftTimes);
    }

    /// <summary>
    /// Sends the current gid and count as strings under the keys "gid" and "num".
    /// </summary>
    private void buy()
    {
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/DemonTreasure/Lsland/BuySurplusQuantity.aspx",
            m_BuyShopItemReqFinish, new System.Collections.Generic.List<string>() { "gid" , "num"}
            ,new System.Collections.Generic.List<object>() { gid.ToString(), buyNum.ToString() });
    }

    /// <summary>
    /// The server message is always shown; only a zero code refreshes SelectChY and closes.
    /// </summary>
    private void m_BuyShopItemReqFinish(HttpConvert httpConvert)
    {
        TipsBox.Instance.ShowTipsBox(httpConvert.msg);

        if (httpConvert.code==0)
        {
            SelectChY.Instance.Refresh();
            close();
        }
    }

    /// <summary>
    /// Caps the count at maxBuyNum: with a max of 5 and a count of 5, the count goes to 6 and back
    /// to 5.
    /// </summary>
    private void add()
    {
        ++buyNum;
        if (SelectChY.Instance.maxBuyNum < buyNum)
        {   
            buyNum = SelectChY.Instance.maxBuyNum;
        }
        TypeRefresh();
    }

    /// <summary>
    /// Keeps the count at 3 or above: at 3 it drops to 2 and goes back to 3.
    /// </summary>
    private void min()
    {
        --buyNum;
        if (buyNum < 3)
        {
            buyNum = 3;
        }
        TypeRefresh();
    }

    /// <summary>
    /// The total is the count times the unit price; for example, 4 × 50 = 200. With a balance of
    /// 150, the total turns red and the confirm button is grayed.
    /// </summary>
    private void TypeRefresh()
    {
        numberTxt.text = buyNum.ToString();
        price = buyNum * unitPrice;
        goldTxt.text = ownedGold < price ? string.Format("[color=#ff0000]{0}[/color]", price) : price.ToString();
        yesButton.grayed = ownedGold < price;

        ownGold.text = ownedGold.ToString();
    }

    protected override void OnCloseForm()
    {
        base.OnCloseForm();
        UIManager.Instance.RemoveUIForm("ShopBuyChY");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ShopBuyChY");
    }
}
