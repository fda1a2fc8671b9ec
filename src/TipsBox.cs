using System;
using FairyGUI;

/// <summary>
/// The game's message popup, opened by the name "TipsBox": a short note that goes away by itself
/// (ShowTipsBox), a note with one button (ShowTipsPanel), a question with two buttons
/// (ShowTwoBtnTipsPanel), or an item's details (ShowItemTipsPanel).
/// </summary>
public class TipsBox : BaseUIForm
{
    private static TipsBox instance;
    private GTextField title;
    private GTextField tips;
    private GButton okButton;
    private GButton cancelButton;
    private GLoader icon;
    private Controller mode;
    private Action okAction;
    private Action cancelAction;
    private string titleText;
    private string tipsText;
    private string okText;
    private string cancelText;
    private string iconUrl;
    private int modeIndex;

    public static TipsBox Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TipsBox();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("CommonPackage", "TipsBox").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        mode = contentPane.GetController("mode");
        title = contentPane.GetChild("title").asTextField;
        tips = contentPane.GetChild("tips").asTextField;
        icon = contentPane.GetChild("icon").asLoader;
        okButton = contentPane.GetChild("ok").asButton;
        cancelButton = contentPane.GetChild("cancel").asButton;
        okButton.onClick.Set(OnOk);
        cancelButton.onClick.Set(OnCancel);
    }

    protected override void OnShown()
    {
        base.OnShown();
        mode.selectedIndex = modeIndex;
        title.text = titleText;
        tips.text = tipsText;
        icon.url = iconUrl;
        okButton.title = okText;
        cancelButton.title = cancelText;
        okButton.visible = modeIndex > 0;
        cancelButton.visible = modeIndex == 2;
        Timers.inst.Remove(AutoClose);
        if (modeIndex == 0)
        {
            Timers.inst.Add(2f, 1, AutoClose);
        }
    }

    /// <summary>
    /// A short note that closes itself after two seconds.
    /// </summary>
    public void ShowTipsBox(string msg)
    {
        Open(0, string.Empty, msg, string.Empty, string.Empty, null, null, string.Empty);
    }

    /// <summary>
    /// A note with an OK button.
    /// </summary>
    public void ShowTipsPanel(string msg)
    {
        Open(1, string.Empty, msg, string.Empty, string.Empty, null, null, string.Empty);
    }

    /// <summary>
    /// A question with OK and cancel; empty texts keep the buttons' own titles.
    /// </summary>
    public void ShowTwoBtnTipsPanel(string msg, string titleStr, string okStr, string cancelStr, Action ok, Action cancel = null, Action close = null)
    {
        Open(2, titleStr, msg, okStr, cancelStr, ok, cancel ?? close, string.Empty);
    }

    /// <summary>
    /// An item's name, picture and description.
    /// </summary>
    public void ShowItemTipsPanel(PropTable prop)
    {
        Open(3, prop.PropName, prop.Description, string.Empty, string.Empty, null, null, "ui://HuluUi/" + prop.Pic);
    }

    private void Open(int index, string titleStr, string msg, string okStr, string cancelStr, Action ok, Action cancel, string url)
    {
        modeIndex = index;
        titleText = titleStr;
        tipsText = msg;
        okText = okStr;
        cancelText = cancelStr;
        okAction = ok;
        cancelAction = cancel;
        iconUrl = url;
        UIManager.Instance.CloseOrReturnUIForms("TipsBox");
        UIManager.Instance.ShowUIForms("TipsBox");
    }

    private void AutoClose(object param)
    {
        UIManager.Instance.CloseOrReturnUIForms("TipsBox");
    }

    private void OnOk()
    {
        Action action = okAction;
        UIManager.Instance.CloseOrReturnUIForms("TipsBox");
        if (action != null)
        {
            action();
        }
    }

    private void OnCancel()
    {
        Action action = cancelAction;
        UIManager.Instance.CloseOrReturnUIForms("TipsBox");
        if (action != null)
        {
            action();
        }
    }
}
