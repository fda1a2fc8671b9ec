/*
 * Shows the guild-war rules popup from pvpPackage's gvg_help component. The frame's close button
 * closes or returns it by that same name. The instance is created once in Popup mode and reused.
 */
using FairyGUI;

/// <summary>
/// 公会争霸规则说明（"gvg_help"），只有关闭按钮。
/// </summary>
public class ClubMatchHelp : BaseUIForm
{
    private static ClubMatchHelp instance;
    public static ClubMatchHelp Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClubMatchHelp();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "gvg_help").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("gvg_help");
        });
    }
}
