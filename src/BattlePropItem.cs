/*
 * Prop slot in the battle panel. It binds its child widgets once when built from XML and fills
 * icon, name and count from the PropTable row for a prop id. RefreshGrid restarts a cooldown that
 * is drawn through the grey image.
 */
using System;
using FairyGUI;

/// <summary>
/// 道具面板项目
/// </summary>
public class BattlePropItem : GComponent
{
	public CooldownGrid cooldownGrid; //冷却框

	GLoader icon;
	GTextField name;
	public GTextField propCountTextField; //数量
	GImage greyImage;
	GTextField timeText; //时间

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		//公共部分
		icon = GetChild("icon").asLoader;
		name = GetChild("name").asTextField;
		propCountTextField = GetChild("num").asTextField;
		greyImage = GetChild("gray_bg").asImage;
		timeText = GetChild("time").asTextField;
		timeText.visible = false;
		//冷却框代码
		cooldownGrid = displayObject.cachedTransform.gameObject.AddComponent<CooldownGrid>();
		cooldownGrid.InitGObjects(greyImage);
	}

	public void SetItem(int index, uint id, uint num)
	{
		PropTable table = LoadTables.GetInstance().GetValue<PropTable>((int) id);
		icon.url = string.Format("ui://HuluUi/{0}", table.Pic);
		name.text = table.PropName;
		propCountTextField.text = string.Format("{0}", num);
	}

	public void RefreshGrid(int index, float time, uint num, Action onComplete2 = null)
	{
		propCountTextField.text = num.ToString();
		cooldownGrid.Refresh(time, onComplete2);
	}
}
