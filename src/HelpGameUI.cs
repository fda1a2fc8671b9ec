/*
 * Popup with the fishing help page; its close button saves FishingBattleShowHelp as 1 in
 * PlayerPrefs and then closes the form.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 渔场帮助：第一次进金币场时自动打开，关闭后不再自动打开
/// </summary>
public class HelpGameUI : BaseUIForm
{
    private static HelpGameUI _inst;
    public static HelpGameUI Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new HelpGameUI();
                _inst.FormMode = UIFormMode.Popup;
            }
            return _inst;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("GameuiPackage", "game_help").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        base.OnInit();
        contentPane.GetChild("Content").asCom.GetChild("closeButton").onClick.Set(Close);
    }

    private void Close()
    {
        // The flag is written before the form is closed.
        PlayerPrefs.SetInt("FishingBattleShowHelp", 1);
        UIManager.Instance.CloseOrReturnUIForms(nameof(HelpGameUI));
    }
}
