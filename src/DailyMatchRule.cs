/*
 * Popup rule form for daily matches built from rule_tips_day. Its nested close button hands the
 * form back to UIManager, and once hidden the form is removed from UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class DailyMatchRule : BaseUIForm
{
    private static DailyMatchRule _instance;
    /// <summary>
    /// Created lazily and marked as a popup before it is first displayed.
    /// </summary>
    public static DailyMatchRule Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DailyMatchRule();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "rule_tips_day").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        closeButton=contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").asButton;
        this.closeButton.onClick.Set(new EventCallback0(this.close));
    }
    GButton closeButton;
    /// <summary>
    /// Runs when the form is hidden and drops it from UIManager by name.
    /// </summary>
    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm(UIName.DailyMatchRule);
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIName.DailyMatchRule);
    }
}
