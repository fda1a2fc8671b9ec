/*
 * Guide popup whose buttons show item tips or open other forms. Each group of icon buttons maps to
 * one PropTable id, and that row is shown through TipsBox. The three remaining buttons open
 * ChapterInfo, ClassicMode and HLTrain with fixed arguments. The instance is created lazily as a
 * popup. Closing goes through CloseOrReturnUIForms, and OnDestroy drops the form's registration
 * with UIManager.
 */
using FairyGUI;

public class HelpPanel : BaseUIForm
{
    GButton skill1;
    GButton skill2;
    GButton skill3;
    GButton handbook1;
    GButton handbook2;
    GButton handbook3;
    GButton icon_box;
    GButton icon_box2;
    GButton icon_gold;
    GButton icon_gold2;
    GButton cm;
    GButton hl;
    GButton fb;

    private static HelpPanel _inst;
    public static HelpPanel Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new HelpPanel();
                _inst.FormMode = UIFormMode.Popup;
            }
            return _inst;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Creates the panel from the hall_guide package component and sizes it to the screen
        // before the named children are looked up.
        contentPane = UIPackage.CreateObject("MainuiPackage", "hall_guide").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent ui = contentPane.GetChild("Content").asCom;
        skill1 = ui.GetChild("icon_jn1_click").asButton;
        skill2 = ui.GetChild("icon_jn2_click").asButton;
        skill3 = ui.GetChild("icon_jn5_click").asButton;
        handbook1 = ui.GetChild("icon_book1_click").asButton;
        handbook2 = ui.GetChild("icon_book2_click").asButton;
        handbook3 = ui.GetChild("icon_book3_click").asButton;
        icon_box = ui.GetChild("icon_box_click").asButton;
        icon_box2 = ui.GetChild("icon_box2_click").asButton;
        icon_gold = ui.GetChild("icon_gold_click").asButton;
        icon_gold2 = ui.GetChild("icon_gold2_click").asButton;
        cm = ui.GetChild("Yibinding2").asButton;
        hl = ui.GetChild("Yibinding").asButton;
        fb = ui.GetChild("Yibinding3").asButton;
        // Both skill buttons share one handler. skill3 is looked up but gets no handler here.
        skill1.onClick.Set(opengetItemPanel1);
        skill2.onClick.Set(opengetItemPanel1);
        handbook1.onClick.Set(opengetItemPanel2);
        handbook2.onClick.Set(opengetItemPanel2);
        handbook3.onClick.Set(opengetItemPanel2);
        icon_box.onClick.Set(opengetItemPanel3);
        icon_box2.onClick.Set(opengetItemPanel3);
        icon_gold.onClick.Set(opengetItemPanel4);
        icon_gold2.onClick.Set(opengetItemPanel4);
        ui.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        // ChapterInfo receives null, 0, 0, true, and HLTrain receives null, the Equip module and
        // 0.
        cm.onClick.Set(() => UIManager.Instance.ShowUIForms("ChapterInfo", new object[] { null, 0, 0, true }));
        hl.onClick.Set(() => UIManager.Instance.ShowUIForms("ClassicMode", new object[] { }));
        fb.onClick.Set(() => UIManager.Instance.ShowUIForms("HLTrain",new object[] { null, HLTrainModule.Equip, 0}));
    }

   void opengetItemPanel1()
    {
        // Looks up PropTable row 5 and passes it to the item tip panel.
        var prop = LoadTables.GetInstance().GetValue<PropTable>(5);
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
    void opengetItemPanel2()
    {
        // Handbook buttons show PropTable row 20003.
        var prop = LoadTables.GetInstance().GetValue<PropTable>(20003);
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
    void opengetItemPanel3()
    {
 
        // Box buttons show PropTable row 20022.
        var prop = LoadTables.GetInstance().GetValue<PropTable>(20022);
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
    void opengetItemPanel4()
    {
        // Gold buttons show PropTable row 1.
        var prop = LoadTables.GetInstance().GetValue<PropTable>(1);
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
    void opengetItemPanel5()
    {
        var prop = LoadTables.GetInstance().GetValue<PropTable>(20004);
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
    void opengetItemPanel6()
    {
        var prop = LoadTables.GetInstance().GetValue<PropTable>(9);
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
    protected override void OnDestroy()
    {
        // Removes this form from UIManager's registry when the panel is destroyed.
        UIManager.Instance.RemoveUIForm("HelpPanel");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("HelpPanel");
    }
}
