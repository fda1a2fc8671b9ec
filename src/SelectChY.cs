/*
 * Demon-hunt attempts popup for one group. SetData stores the group id before the form shows. Each
 * showing calls Refresh, which asks the server for the attempts left, the purchases still allowed
 * and the unit price, and writes the count into string 459. The buy button hands the group id and
 * the last price read to ShopBuyChY.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Demon-hunt island of one group: the attempts left, and more bought through ShopBuyChY up to
/// maxBuyNum. The argument is the group id.
/// </summary>
public class SelectChY : BaseUIForm
{
    private static SelectChY _instance;
    public static SelectChY Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SelectChY();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 剩余次数
    /// </summary>
    public int leftTimes;
    /// <summary>
    /// 还可购买的次数
    /// </summary>
    public int maxBuyNum;

    private GTextField times;
    private int gid;
    private int unitPrice;

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "select_chuyao").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        times = content.GetChild("times").asTextField;
        // unitPrice stays 0 until the first successful Refresh, so pressing buy before the reply
        // arrives passes 0.
        content.GetChild("buy").onClick.Set(() => UIManager.Instance.ShowUIForms("ShopBuyChY", gid, unitPrice));
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            // Without an argument, the previous group id is kept.
            gid = (int)arvgs[0];
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    /// <summary>
    /// Reads the attempts again, as after a purchase.
    /// </summary>
    public void Refresh()
    {
        // On failure the fields keep their earlier values and only the server message is shown.
        Singleton<HttpHelper>.Instance.CommonRequest<ChYSurplusData>("InterfaceQpApi/DemonTreasure/Lsland/SurplusQuantity.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                ChYSurplusData data = (ChYSurplusData)info.data;
                leftTimes = data.LeftTimes;
                maxBuyNum = data.MaxBuyNum;
                unitPrice = data.Price;
                // String 459 is a format string with one slot, which takes leftTimes.
                times.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(459).msg, leftTimes);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(info.msg);
            }
        }, new List<string>() { "gid" }, new List<object>() { gid });
    }

    protected override void OnCloseForm()
    {
        UIManager.Instance.RemoveUIForm("SelectChY");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SelectChY");
    }
}

/// <summary>
/// Reply of the surplus-quantity request; Refresh copies all three fields.
/// </summary>
public class ChYSurplusData
{
    public int LeftTimes;
    public int MaxBuyNum;
    /// <summary>
    /// 每次的福禄券价格
    /// </summary>
    public int Price;
}
