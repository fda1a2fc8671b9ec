/*
 * Runs a buy-count popup as a lazily made singleton. SetData takes the BuyCountInfo, and OnShow
 * resets the count to 1 and shows the unit price. The add, minus and max buttons go through
 * ChangeCount, and confirm closes the popup before passing the count to confirmCallback. SetData
 * must supply an info before the popup is shown, since OnShow and every button read it.
 */
using FairyGUI;

/// <summary>
/// Popup that picks how many to buy, from 1 to the BuyCountInfo's maxCount, shows the total and
/// hands the count to its confirmCallback.
/// </summary>
public class BuyNumTipsUI : BaseUIForm
{
    private static BuyNumTipsUI _instance;
    public static BuyNumTipsUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuyNumTipsUI();
                // Popup mode is set once, when the single instance is made.
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    private GTextField tips;
    private GTextField numberTxt;
    private GTextField priceTxt;
    private BuyCountInfo info;
    private int count;

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("TipsPackage", "buy_num_tips").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        content.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(close);
        tips = content.GetChild("tips").asTextField;
        numberTxt = content.GetChild("number").asTextField;
        priceTxt = content.GetChild("price").asTextField;
        content.GetChild("add").onClick.Set(() => ChangeCount(count + 1));
        content.GetChild("jian").onClick.Set(() => ChangeCount(count - 1));
        content.GetChild("max").onClick.Set(() => ChangeCount(info.maxCount));
        content.GetChild("confirm").onClick.Set(confirm);
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            info = (BuyCountInfo)arvgs[0];
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        count = 1;
        tips.text = info.tips;
        numberTxt.text = count.ToString();
        priceTxt.text = info.price.ToString();
    }

    /// <summary>
    /// Keeps the count within 1 to maxCount; the caller's countChangeCallback, when given, sets
    /// the total.
    /// </summary>
    private void ChangeCount(int n)
    {
        // Clamps into 1..maxCount. With maxCount 5, 7 becomes 5 and 0 becomes 1; if maxCount is
        // below 1, the result is 1.
        n = System.Math.Max(1, System.Math.Min(n, info.maxCount));
        // An unchanged count skips the refresh, so repeated presses at a limit do not re-run
        // countChangeCallback.
        if (n == count)
        {
            return;
        }
        count = n;
        numberTxt.text = count.ToString();
        if (info.countChangeCallback != null)
        {
            info.countChangeCallback(priceTxt, count);
        }
        else
        {
            priceTxt.text = (info.price * count).ToString();
        }
    }

    private void confirm()
    {
        // Closing leaves count as it is, since only OnShow resets it, so the callback receives the
        // chosen value.
        close();
        info.confirmCallback(count);
    }

    protected override void OnCloseForm()
    {
        UIManager.Instance.RemoveUIForm("BuyNumTipsUI");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("BuyNumTipsUI");
    }
}
