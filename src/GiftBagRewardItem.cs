/*
 * Renders one reward entry: ConstructFromXML caches the icon loader and name field, and SetData
 * then looks up the prop table row by id to set the icon and a name-times-count label.
 */
using UnityEngine;
using FairyGUI;
using LitJson;

public class GiftBagRewardItem : GComponent
{
    GLoader icon;
    GTextField nameStr;

	public GiftBagRewardItem()
    {

	}

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        icon = GetChild("icon").asLoader;
        nameStr = GetChild("name").asTextField;
    }

    public void SetData(ItemReward _data)
    {
        PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(_data.propid);
        icon.url = string.Format("ui://HuluUi/{0}", _prop.Pic);
        nameStr.text = _prop.PropName + "×" + _data.propnum;
    }

}
