/*
 * Skill icon widget. SetItem picks large or small effect prefabs by release type, loads the icon
 * from SkillTable and sets the lock page. The two play methods use the paths from the last
 * SetItem, and Init blanks the widget for reuse.
 */
using FairyGUI;
using UnityEngine;

public class SkillIcon : GComponent
{
    private GLoader skillIcon;
    private Controller lockController;
    private Controller selectController;
    private GGraph effect;
    private SkillTable skillTable;
    private string upgradeEffect;
    private string unlockEffect;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        skillIcon = GetChild("skillIcon").asCom.GetChild("icon_mask").asCom.GetChild("skillIcon").asLoader;
        lockController = GetController("lock");
        selectController = GetController("select");
        effect = GetChild("effect").asGraph;
    }

    /// <summary>
    /// A type other than Active or Passive leaves the effect paths and selection from the previous
    /// call.
    /// </summary>
    public void SetItem(SkillReleaseType type, BatterySkill data)
    {
        if (type == SkillReleaseType.Active)
        {
            upgradeEffect = "Prefabs_Effect/ui_jn_leveup_big";
            unlockEffect = "Prefabs_Effect/ui_jn_open_big";
            setSelect(true);
        }
        else if (type == SkillReleaseType.Passive)
        {
            upgradeEffect = "Prefabs_Effect/ui_jn_leveup_small";
            unlockEffect = "Prefabs_Effect/ui_jn_open_small";
            setSelect(false);
        }
        skillTable = LoadTables.GetInstance().GetValue<SkillTable>(data.id);
        skillIcon.url = string.Format("ui://HuluUi/{0}", skillTable.skillIcon);
        // The icon shows as locked for every lockflag except 1.
        setLock(data.lockflag != 1);
    }

    /// <summary>
    /// Clears the icon, both controllers and click handlers. The effect paths stay as the last
    /// SetItem left them.
    /// </summary>
    public void Init()
    {
        skillIcon.url = string.Empty;
        setLock(false);
        setSelect(false);
        skillTable = default(SkillTable);
        onClick.Clear();
    }

    public void setSelect(bool isActive)
    {
        selectController.selectedIndex = isActive ? 1 : 0;
    }

    public void setLock(bool isLock)
    {
        lockController.selectedIndex = isLock ? 1 : 0;
    }

    public void playUnlockEffect()
    {
        // Before any SetItem, unlockEffect is null.
        UIUtility.Instance.PlayEffect(unlockEffect, effect, new Vector3(60, -60, 0), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 0, 0), true, false);
    }

    public void playUpgradeEffect()
    {
        UIUtility.Instance.PlayEffect(upgradeEffect, effect, new Vector3(60, -60, 0), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 0, 0), true, false);
    }
}
