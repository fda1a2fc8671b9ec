/*
 * Popup that shows a fixed help page. It holds no data and only wires the close button nested
 * under Content and frame, which asks UIManager to close the form.
 */
using FairyGUI;
using UnityEngine;

public class TalismanHelp : BaseUIForm
{
    private static TalismanHelp _instance;

    public static TalismanHelp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TalismanHelp();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.contentPane = UIPackage.CreateObject("MagicPackage", "help_fabao").asCom;

        UIUtility.Instance.SetUISize(this.contentPane);

        this.contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnClose()
    {
        base.OnClose();
        UIManager.Instance.RemoveUIForm("TalismanHelp");
    }

    // 关闭界面
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("TalismanHelp");
    }
}
