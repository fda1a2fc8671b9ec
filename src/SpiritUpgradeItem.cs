/*
 * Shows one spirit level as a card. It looks up the given SpiritListTable id and fills the art,
 * name, quality frame, level and first-skill description. SpiritUpgradePanel uses two of these,
 * for the current and next level.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class SpiritUpgradeItem : GButton
{
    private GLoader pic;

    private GLoader icon;

    private GLoader name;

    private GTextField desc;

    private GLoader box;

    private GTextField lv;

    public SpiritUpgradeItem()
    {
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        pic = GetChild("yh_pic").asLoader;
        icon = GetChild("yh_icon").asLoader;
        name = GetChild("name").asLoader;

        desc = GetChild("info_content").asTextField;

        box = GetChild("yh_box").asLoader;
        lv = GetChild("lv_num").asTextField;
    }

    public void SetData(int id)
    {
        SpiritListTable spirit = LoadTables.GetInstance().GetValue<SpiritListTable>(id);

        pic.url = string.Format("ui://MagicPackage/{0}", spirit.ArtID);

        icon.url = string.Format("ui://MagicPackage/{0}", spirit.IconID);

        name.url = string.Format("ui://MagicPackage/{0}", spirit.YhName);

        box.url = string.Format("ui://MagicPackage/yh_box{0}", spirit.Quality);

        // The level comes from the table row, not from player data, so each id stands for one
        // fixed level.
        lv.text = spirit.Level.ToString();

        SkillDesTable skill = LoadTables.GetInstance().GetValue<SkillDesTable>(spirit.SkillID1);

        desc.text = skill.skillDes;
    }
}
