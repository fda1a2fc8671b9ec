/*
 * Popup help form, created on first access, whose content is the help_hc component from
 * equipmentPackage. The close button nested inside Content and frame closes it through UIManager,
 * and OnDisable removes it from UIManager by name.
 */
using FairyGUI;

public class RemixHelp : BaseUIForm
{
    static RemixHelp _instance;
    public static RemixHelp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RemixHelp();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("equipmentPackage", "help_hc").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UIManager.Instance.RemoveUIForm("RemixHelp");
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("RemixHelp");
    }
}
