/*
 * Popup help form for daily matches: OnInit builds its content from the tip_ybhelp component of
 * MatchPackage, sizes it, and wires the nested close button to hand this form back to UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class DailyMatchYuanbaoHelpUI : BaseUIForm
{
    public static DailyMatchYuanbaoHelpUI _instance;
    /// <summary>
    /// Created lazily on first access and marked as a popup before UIManager first shows it.
    /// </summary>
    public static DailyMatchYuanbaoHelpUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DailyMatchYuanbaoHelpUI();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "tip_ybhelp").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        this.contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(new EventCallback0(()=>{
            UIManager.Instance.CloseOrReturnUIForms(UIName.DailyMatchYuanbaoHelpUI);
        }));
    }
}
