/*
 * Quick match rules popup. It is built once with its close button nested under Content and frame,
 * and it is dropped from the UI manager whenever it is hidden.
 */
using FairyGUI;

/// <summary>
/// The quick match's rules, a popup beside DailyMatchRule.
/// </summary>
public class QuickMatchRule : BaseUIForm
{
    private static QuickMatchRule _instance;
    public static QuickMatchRule Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new QuickMatchRule();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "rule_tips_quick").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        // The close button sits three levels deep: Content, then frame, then closeButton. Renaming
        // any of them in the package breaks this lookup.
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("QuickMatchRule");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("QuickMatchRule");
    }
}
