/*
 * A popup form made once, on the first get of Instance, whose OnInit builds its pane from the
 * pvp_entrance object of pvpPackage and wires three buttons: the frame's close button closes the
 * popup, and each entry button closes it and then asks UIManager to show the chosen form by name.
 */
using FairyGUI;

/// <summary>
/// 竞技入口（"PvpEntranceSelect"）：选择进入比武场（ContestMainUI）或擂台赛（RingMainUI）
/// </summary>
public class PvpEntranceSelect : BaseUIForm
{
    private static PvpEntranceSelect _instance;
    public static PvpEntranceSelect Instance
    {
        get
        {
            if (_instance == null)
            {
                // Only the first get makes the instance and sets it to Popup; every later get
                // returns that same object.
                _instance = new PvpEntranceSelect();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "pvp_entrance").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        var content = contentPane.GetChild("Content").asCom;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        content.GetChild("biwu").onClick.Set(() => Open("ContestMainUI"));
        content.GetChild("leitai").onClick.Set(() => Open("RingMainUI"));
    }

    private void Open(string name)
    {
        close();
        UIManager.Instance.ShowUIForms(name);
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("PvpEntranceSelect");
    }
}
