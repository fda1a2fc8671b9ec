/*
 * Popup help form, created on first access, whose content is the help_zhulin component from
 * equipmentPackage. The close button nested inside Content and frame closes it through UIManager,
 * and OnDisable removes it from UIManager by name.
 */
using FairyGUI;

public class GemSetHelp : BaseUIForm
{
    static GemSetHelp _instance;
    public static GemSetHelp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GemSetHelp();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("equipmentPackage", "help_zhulin").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UIManager.Instance.RemoveUIForm("GemSetHelp");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GemSetHelp");
    }
}
