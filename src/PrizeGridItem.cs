/*
 * A reward cell built from FairyGUI XML. ConstructFromXML caches the child parts once, and SetData
 * fills them from the item table.
 */
using FairyGUI;

/// <summary>
/// 奖励格子：道具图标、名字、数量和品质框；没选中的奖励变灰
/// </summary>
public class PrizeGridItem : GComponent
{
	GLoader icon;
	GLoader box;
	GTextField propName;
	GTextField count;
	GObject selected;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		GComponent prize = GetChild("prize").asCom;
		icon = prize.GetChild("prize_icon").asLoader;
		box = prize.GetChild("box").asLoader;
		propName = prize.GetChild("name").asTextField;
		count = prize.GetChild("count").asTextField;
		selected = GetChild("select");
	}

	public void SetData(int propID, int num, bool isGrayed, bool isSelected)
	{
		PropTable table = LoadTables.GetInstance().GetValue<PropTable>(propID);
		// The icon comes from the HuluUi package by the item's Pic, and the frame is chosen by
		// quality through itemBgUrl.
		icon.url = string.Format("ui://HuluUi/{0}", table.Pic);
		box.url = table.itemBgUrl();
		propName.text = table.PropName;
		count.text = num.ToString();
		grayed = isGrayed;
		selected.visible = isSelected;
	}
}
