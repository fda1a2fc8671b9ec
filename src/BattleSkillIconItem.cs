/*
 * Skill icon whose cooldown mask sits on the "jindu" child. SetItem picks the grey or cooling
 * state from two flags, and Refresh sets both directly.
 */
using FairyGUI;
using UnityEngine;

public class BattleSkillIconItem : GComponent
{
	GLoader icon;
	public int skillID;
	CooldownGrid cooldownGrid; //冷却框
	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		//公共部分
		icon = GetChild( "n2").asCom.GetChild("portrait").asLoader;
		//冷却框代码
		cooldownGrid = GetChild("jindu").displayObject.cachedTransform.gameObject.AddComponent<CooldownGrid>();
		cooldownGrid.InitGObjects(GetChild("jindu").asImage);
	}

	public void SetItem(int index, int id, bool isGrayed, bool isAchieve)//技能属性面板设置
	{
		this.skillID = id;
		SkillTable table = LoadTables.GetInstance().GetValue<SkillTable>(id);
		icon.url = string.Format("ui://HuluUi/{0}", table.skillIcon);
		if (isGrayed)
		{
			icon.grayed = true;
			cooldownGrid.Refresh(0);//只是保护模式。防止状态混乱
		}
		// This runs after the grayed branch, so when both flags are set the cooldown wins; e.g.
		// skillTime 5000 gives a 5 s cooldown that greys the icon again when it completes.
		if (isAchieve)
		{
			icon.grayed = false;
			cooldownGrid.Refresh(table.skillTime / 1000f, () => { icon.grayed = true; });
		}
	}
	public void Refresh(float time, bool isGrayed = false)
	{
		icon.grayed = isGrayed;
		cooldownGrid.Refresh(time);
	}
}
