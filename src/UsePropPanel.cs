/*
 * A popup that uses a chosen number of one bag item in a single server request. SetData must run
 * before OnShow: it stores the count held as the upper bound and the item id, which OnShow uses to
 * load the item's row, draw its icon and coloured name, and reset the count to 1. The plus, minus
 * and max buttons all go through SetNum. The use button then sends the user id, item id and count.
 * On success the panel closes, the bag reloads and the returned gifts are shown.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Uses several of one bag item at once: the count goes from 1 to what the bag holds. Arguments:
/// the count held, then the item's PropID.
/// </summary>
public class UsePropPanel : BaseUIForm
{
    private static UsePropPanel _instance;
    public static UsePropPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UsePropPanel();
                // Popup mode is set only once, when the first access creates the shared instance.
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    private GLoader icon;
    private GTextField nameTxt;
    private GTextField numberTxt;
    private int max;
    private UseBagItemData useData = new UseBagItemData();

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("BagPackage", "use").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        icon = content.GetChild("icon").asLoader;
        nameTxt = content.GetChild("name").asTextField;
        numberTxt = content.GetChild("number").asTextField;
        content.GetChild("add").onClick.Set(() => SetNum(useData.Num + 1));
        content.GetChild("jian").onClick.Set(() => SetNum(useData.Num - 1));
        content.GetChild("max").onClick.Set(() => SetNum(max));
        content.GetChild("use").onClick.Set(Use);
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // The arguments are unboxed. Each must be a boxed int, because a long or a string here
        // throws InvalidCastException.
        max = (int)arvgs[0];
        useData.PropId = (int)arvgs[1];
    }

    protected override void OnShow()
    {
        base.OnShow();
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(useData.PropId);
        useData.PropName = prop.PropName;
        icon.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        nameTxt.text = UIUtility.Instance.SetEquipNameColor(prop.Quality, prop.PropName);
        SetNum(1);
    }

    private void SetNum(int num)
    {
        // The count is kept between 1 and max. For example, with max 5, a request for 7 gives 5
        // and a request for 0 gives 1. With max 0 the count still comes out as 1.
        useData.Num = System.Math.Max(1, System.Math.Min(num, max));
        numberTxt.text = useData.Num.ToString();
    }

    private void Use()
    {
        // Every parameter goes out as a string, in the order user id, item id, count.
        HttpHelper.Instance.requestUseBagItem<List<Gift>>("InterfaceQpApi/User/UserOpenTreasureBox.aspx", OnUseResult, MainUI.LoginMsg.dwUserID.ToString(), useData.PropId.ToString(), useData.Num.ToString());
    }

    private void OnUseResult(HttpConvert convert)
    {
        // On failure the panel stays open with its count, and only the server's message is shown.
        if (convert.code == 0)
        {
            close();
            Bag.Instance.RefreshBag();
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", (List<Gift>)convert.data);
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    protected override void OnCloseForm()
    {
        // The form is removed from UIManager under the same name that close() uses.
        UIManager.Instance.RemoveUIForm("UsePropPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("UsePropPanel");
    }
}
