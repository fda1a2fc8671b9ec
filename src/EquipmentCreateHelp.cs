/*
 * Lazily created popup form showing the forging help: OnInit builds the content pane and wires its
 * close button to UIManager, and OnHide removes the form from UIManager.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;


public class EquipmentCreateHelp : BaseUIForm
{
    private static EquipmentCreateHelp instance;
    public static EquipmentCreateHelp Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EquipmentCreateHelp();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("equipmentPackage", "help_dz").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIManager.Instance.RemoveUIForm("EquipmentCreateHelp");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("EquipmentCreateHelp");
    }
}
