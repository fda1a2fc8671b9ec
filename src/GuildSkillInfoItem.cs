/*
 * A detail panel for one guild skill level: title, icon, name, level text and description. One
 * public SetData works from server skill info and picks the level by view. The other works
 * straight from a table row and is used to preview a level. Both call the private overload to set
 * the title, icons and name.
 */
using FairyGUI;

public class GuildSkillInfoItem : GComponent
{
    // 组件
    private GTextField title;         // 标题
    private GLoader icon_skill;      // 技能icon
    private GLoader icon_color;      // Icon背景
    private GTextField tv_name;      // 技能名
    private GTextField tv_level;     // 等级
    private GTextField tv_tips;      // 描述

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

        title = GetChild("title").asTextField;
        icon_skill = GetChild("icon_skill").asLoader;
        icon_color = GetChild("box_color").asLoader;
        tv_name = GetChild("skill_name1").asTextField;
        tv_level = GetChild("level").asTextField;
        tv_tips = GetChild("desc").asTextField;
    }


    public void SetData(string title, GuildSkillInfo data, GuildSkillOpeType openType)
    {
        // The manager view uses the guild's unlocked level and the learner view the player's own
        // level. Each view has its own text for a level that is not yet reached.
        int level = openType == GuildSkillOpeType.MANAGER ? data.UnlockLevel : data.MyLevel;
        int msgID = openType == GuildSkillOpeType.MANAGER ? 429 : 425;

        // At level 0 the level-1 row still supplies the icon and name, but the description is
        // replaced by the view's placeholder text, and the level text shows 0.
        GuildSkillTable info = GuildSkillTable.GetTable(data.SkillType, level > 0 ? level : 1);
        string str_tips = level > 0 ? info.SkillDes : LoadTables.GetInstance().GetValue<Game_StringTable>(msgID).msg;
        SetData(title, info);
        tv_level.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, level);
        tv_tips.text = str_tips;

    }

    /// <summary>
    /// Shows the row's own level and description as given, so the caller decides which level to
    /// preview.
    /// </summary>
    public void SetData(string title, GuildSkillTable info, GuildSkillOpeType openType)
    {
        SetData(title, info);
        tv_level.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, info.SkillLevel);
        tv_tips.text = info.SkillDes;
    }

    /// <summary>
    /// Shared by both public overloads, which then fill the level and description text themselves.
    /// </summary>
    void SetData(string title, GuildSkillTable info)
    {
        this.title.text = title;
        icon_skill.url = "ui://HuluUi/" + info.SkillIcon;
        icon_color.url = "ui://HuluUi/" + info.IconBG;
        tv_name.text = info.SkillName;
    }
}
