/*
 * Shows pvpPackage's biwu_help rules popup from a single Popup-mode instance created on first use.
 * Its close button closes the form by the UIManager name ContestDesc, which differs from the
 * package component name.
 */
using FairyGUI;

/// <summary>
/// 比武场规则说明（"ContestDesc"），只有关闭按钮。
/// </summary>
public class ContestDesc : BaseUIForm
{
    private static ContestDesc _instance;
    public static ContestDesc Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ContestDesc();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "biwu_help").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("ContestDesc");
        });
    }
}
