/*
 * Arena battle overlay, built once in OnInit with its return button hidden.
 */
using FairyGUI;

/// <summary>
/// 擂台战斗界面（"gameui_pvp"）：开战后显示返回按钮，点它直接结束战斗出结果
/// </summary>
public class PvpSkillUI : BaseUIForm
{
    private static PvpSkillUI _instance;
    public static PvpSkillUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpSkillUI();
            }
            return _instance;
        }
    }

    public GButton btnReturn;

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("pvpPackage", "gameui_pvp").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        btnReturn = contentPane.GetChild("btnReturn").asButton;
        btnReturn.visible = false;
        // Pressing the button only sets the static flag EntityManager.CTEND. Nothing in this
        // handler closes the form or ends the fight itself.
        btnReturn.onClick.Set(() => { EntityManager.CTEND = true; });
    }
}
