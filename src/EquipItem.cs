/*
 * Shows one equipment slot as a button, filling its icon, quality box and status text from the
 * EquipData and the item's PropTable row.
 */
using System;
using FairyGUI;
using UnityEngine;

public class EquipItem:GButton{
	private GLoader box;
	private GLoader icon;
	private GTextField state;
	private int selfIndex;
	private Action<int> click;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		box = GetChild("box").asLoader;
		icon = GetChild("ItemIcon").asLoader;
		state = GetChild("zhuangbei").asTextField;
	}

	public void SetData(int selfIndex,EquipData data,Action<int> cd){
		PropTable pt = LoadTables.GetInstance().GetValue<PropTable>(data.PropID);
		icon.url = string.Format("ui://HuluUi/{0}",pt.Pic);
		box.url = string.Format("ui://BagPackage/pz_box{0}",data.Quality);
		state.visible = data.UseStatus == 3;
		this.selfIndex = selfIndex;
		// The click handler is added only once per button, so only the first non-null callback is
		// kept. Later calls just update selfIndex, which the handler reads at click time.
		if(click == null && cd != null){
			onClick.Add(()=>{
					cd(this.selfIndex);
				});
			click = cd;
		}
	}
}
