/*
 * A grid cell for one guild skill, showing its icon, background, name and level over cap, with a
 * controller that marks the cell selected. ConstructFromXML binds the children once, and SetData
 * fills them for either view.
 */
using FairyGUI;

public class GuildSkillGridItem : GComponent
{
    // 组件
    private FairyGUI.Controller select;  // 选中状态
    private GLoader icon_skill;      // 技能icon
    private GLoader icon_color;      // Icon背景
    private GTextField tv_name;      // 技能名
    private GTextField tv_level;     // 等级

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

        select = GetController("button");
        icon_skill = GetChild("icon_skill").asLoader;
        icon_color = GetChild("box_color").asLoader;
        tv_name = GetChild("skill_name").asTextField;
        tv_level = GetChild("level").asTextField;
    }


    public void SetData(GuildSkillInfo data, GuildSkillOpeType openType)
    {
        // The manager view shows unlocked level over the maximum it can unlock, and the learning
        // view shows personal level over unlocked level. With UnlockLevel 3, MaxUnlockLevel 5 and
        // MyLevel 1, that gives "3/5" or "1/3".
        int unlock = openType == GuildSkillOpeType.MANAGER ? data.UnlockLevel : data.MyLevel;
        int max = openType == GuildSkillOpeType.MANAGER ? data.MaxUnlockLevel : data.UnlockLevel;

        // A level of 0 still uses the level-1 row for the icon and name.
        GuildSkillTable info = GuildSkillTable.GetTable(data.SkillType, unlock > 0 ? unlock : 1);
        icon_skill.url = "ui://HuluUi/" + info.SkillIcon;
        icon_color.url = "ui://HuluUi/" + info.IconBG;
        tv_name.text = info.SkillName;
        tv_level.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, unlock + "/" + max);
    }

    internal void SetButtonSelect(bool select)
    {
        // Controller page 1 is the selected look and page 0 the normal one.
        this.select.selectedIndex = select ? 1 : 0;
    }
}
