/*
 * Shows the upgrade help popup as a lazily created singleton. OnInit builds its content from the
 * help_qh component, sizes it and wires the nested close button. close and Recycle go through
 * UIManager under the same form name that EquipmentStrengthen uses to open it.
 */
using UnityEngine;

public class EquipmentStrengthenHelp: BaseUIForm
{
    //==============数据部分========================
    private static EquipmentStrengthenHelp _instance;

    public EquipmentStrengthenHelp()
    {

    }

    public static EquipmentStrengthenHelp Instance
    {
        get
        {

            if (_instance == null)
            {
                _instance = new EquipmentStrengthenHelp();
                // Popup mode is set once, when the instance is first created.
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = FairyGUI.UIPackage.CreateObject("equipmentPackage", "help_qh").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void Recycle()
    {
        base.Recycle();
        UIManager.Instance.RemoveUIForm("EquipmentStrengthenHelp");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("EquipmentStrengthenHelp");
    }

}
