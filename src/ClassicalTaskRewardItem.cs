/*
 * Reward cell of the classic task list that shows a prop's icon from the PropTable and its count,
 * e.g. count 3 as "x3".
 */
using FairyGUI;

public class ClassicalTaskRewardItem :GComponent
{
	GLoader icon;
	GTextField countText;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		this.icon = GetChild("n2").asLoader;
		this.countText = GetChild("n1").asTextField;
	}

	public void SetItem(int index, int itemID, int count)
	{
		icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(itemID).Pic);
		countText.text = string.Format("x{0}", count);
	}
}
