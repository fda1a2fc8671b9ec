using FairyGUI;

/// <summary>
/// Equipment screen: the forge, strengthen, inlay and remix pages, one shown at a time, and the
/// success effects and black background they share. Opened with the page (1 forge, 2 strengthen,
/// 3 inlay, 4 remix) and the equipment category (1 to 3); missing arguments open the forge on
/// category 1.
/// </summary>
public class EquipmentPanel : BaseUIForm
{
    public EquipmentCreate createContent;
    public EquipmentStrengthen strengthenContent;
    public EquipmentGem inlayContent;
    public RemixGem remixContent;
    public GComponent createSucess;
    public GComponent setSucess;
    public GComponent remixSucess;
    public GComponent upgradeSuccess;
    public GObject blackBg;
    private Controller pageCtrl;
    private MoneyContent money;
    private int page = 1;
    private int type = 1;

    private static EquipmentPanel _instance;
    public static EquipmentPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EquipmentPanel();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        page = arvgs != null && arvgs.Length > 0 ? (int)arvgs[0] : 1;
        type = arvgs != null && arvgs.Length > 1 ? (int)arvgs[1] : 1;
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("equipmentPackage", "EquipmentPanel").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        createContent = (EquipmentCreate)contentPane.GetChild("create");
        strengthenContent = (EquipmentStrengthen)contentPane.GetChild("strengthen");
        inlayContent = (EquipmentGem)contentPane.GetChild("inlay");
        remixContent = (RemixGem)contentPane.GetChild("remix");
        createSucess = contentPane.GetChild("create_success").asCom;
        setSucess = contentPane.GetChild("set_success").asCom;
        remixSucess = contentPane.GetChild("remix_success").asCom;
        upgradeSuccess = contentPane.GetChild("upgrade_success").asCom;
        blackBg = contentPane.GetChild("black_bg");
        money = (MoneyContent)contentPane.GetChild("money");
        pageCtrl = contentPane.GetController("page");
        // Each tab button shows its page; the page's content loads its list on showing.
        string[] tabs = { "tab_create", "tab_strengthen", "tab_inlay", "tab_remix" };
        for (int i = 0; i < tabs.Length; i++)
        {
            int index = i;
            contentPane.GetChild(tabs[i]).onClick.Set(() =>
            {
                page = index + 1;
                ShowPage();
            });
        }
        contentPane.GetChild("return").onClick.Set(close);
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(UpdateMoney);
    }

    protected override void InitData()
    {
        base.InitData();
        createSucess.visible = false;
        setSucess.visible = false;
        remixSucess.visible = false;
        upgradeSuccess.visible = false;
        blackBg.visible = false;
        money.setValue(MainUI.LoginMsg.lGameGold);
        ShowPage();
    }

    private void ShowPage()
    {
        pageCtrl.selectedIndex = page - 1;
        createContent.visible = page == 1;
        strengthenContent.visible = page == 2;
        inlayContent.visible = page == 3;
        remixContent.visible = page == 4;
        if (page == 1)
        {
            createContent.Show(type);
        }
        else if (page == 2)
        {
            strengthenContent.Show(type);
        }
        else if (page == 3)
        {
            inlayContent.Show(type);
        }
        else
        {
            remixContent.Show();
        }
    }

    /// <summary>
    /// After a forge: shows the forged item's panel over the black background until its effect ends.
    /// </summary>
    public void RefreshOfEquipmentCreate()
    {
        money.setValue(MainUI.LoginMsg.lGameGold);
        createSucess.visible = true;
        blackBg.visible = true;
        createSucess.GetTransition("t0").Play(() =>
        {
            createSucess.visible = false;
            blackBg.visible = false;
        });
    }

    /// <summary>
    /// After a strengthen: the gold shown follows the cost paid.
    /// </summary>
    public void RefreshOfEquipmentStrengthen()
    {
        money.setValue(MainUI.LoginMsg.lGameGold);
    }

    private void UpdateMoney(CMD_GP_UserAttrUpdate data)
    {
        money.setValue(data.GetGameGold());
    }

    protected override void OnClose()
    {
        base.OnClose();
        UIManager.Instance.RemoveUIForm("EquipmentPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("EquipmentPanel");
    }
}
