/*
 * Popup singleton for a failed result. Its close button closes this form and then opens
 * ChapterInfo, and OnClose removes the form from the UI manager so a later show builds it again.
 */
using FairyGUI;
using UnityEngine;

public class CheckoutFailed : BaseUIForm {
    GButton close;
    static CheckoutFailed instance;
    public static CheckoutFailed Instance {
        get {
            if (instance == null) {
                instance = new CheckoutFailed()
                {
                    FormMode = UIFormMode.Popup
                };
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ChapterPackage", "ChckoutFailed").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        close = contentPane.GetChild("close").asButton;
        close.onClick.Set(onClose);
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("CheckoutFailed");
    }

    void onClose()
    {
        // Closing first and then showing ChapterInfo returns the player to the chapter info form.
        UIManager.Instance.CloseOrReturnUIForms("CheckoutFailed");
        UIManager.Instance.ShowUIForms("ChapterInfo");
    }
}
