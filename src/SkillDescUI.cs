/*
 * Popup that shows a skill's icon, name and description. SetData stores the skill id from the open
 * arguments, and OnOpen reads both tables by that id on every open, so the one shared instance can
 * describe any skill.
 */
using FairyGUI;

/// <summary>
/// 渔场里点技能图标时的技能说明：图标、名字和效果（SkillDesTable）
/// </summary>
public class SkillDescUI : BaseUIForm
{
    private GLoader icon;
    private GTextField skillName;
    private GTextField desc;
    private int skillID;

    private static SkillDescUI _instance;
    public static SkillDescUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SkillDescUI();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    /// <summary>
    /// [0] 技能 ID
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // With no arguments the previous skillID stays, so the popup shows the last skill again.
        if (arvgs.Length > 0)
        {
            skillID = (int)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("GameuiPackage", "skill_desc").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        base.OnInit();
        icon = contentPane.GetChild("icon").asLoader;
        skillName = contentPane.GetChild("name").asTextField;
        desc = contentPane.GetChild("desc").asTextField;
        contentPane.GetChild("close").onClick.Set(Close);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Both lookups use skillID as their key, so SkillTable and SkillDesTable must share ids.
        SkillDesTable skillDes = LoadTables.GetInstance().GetValue<SkillDesTable>(skillID);
        icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<SkillTable>(skillID).skillIcon);
        skillName.text = skillDes.skillName;
        desc.text = skillDes.skillDes;
    }

    private void Close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SkillDescUI");
    }
}
