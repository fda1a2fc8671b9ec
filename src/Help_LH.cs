/*
 * Shows the help popup as a lazily created singleton form. Its close button asks the UI manager to
 * close it, and the form removes itself from the manager once hidden.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class Help_LH : BaseUIForm
{
    public static Help_LH _instance;

    public static Help_LH Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new Help_LH();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("HLTrainPackage", "help_linhu").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent content = contentPane.GetChild("Content").asCom;
        GObject goback = content.GetChild("frame").asCom.GetChild("closeButton");
        // Set replaces any earlier handler, so the close button keeps a single listener.
        goback.onClick.Set(close);
    }


    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("Help_LH");
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("Help_LH");
    }
}
