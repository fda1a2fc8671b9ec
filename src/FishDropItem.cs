/*
 * Drop display cell that caches its icon, background box and name widgets when built.
 */
using FairyGUI;

public class FishDropItem : GComponent
{
	GLoader icon;
	GLoader bgBox;
	GTextField propName;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		icon = GetChild("goods").asLoader;
		bgBox = GetChild("bgbox").asLoader;
		propName = GetChild("name").asTextField;
	}

	/// <summary>
	/// The name is coloured by the prop's Quality through UIUtility, and the background box comes
	/// from the row's itemBgUrl.
	/// </summary>
	public void SetData(int id)
	{
		var table = LoadTables.GetInstance().GetValue<PropTable>(id);
		icon.url = string.Format("ui://HuluUi/{0}", table.Pic);
		propName.text = UIUtility.Instance.SetEquipNameColor(table.Quality, table.PropName);
		bgBox.url = table.itemBgUrl();
	}
}
