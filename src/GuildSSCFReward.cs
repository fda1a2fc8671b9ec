/*
 * List item for one dice-result reward. Construction caches the children and starts a UI effect in
 * the effect graph; setItem shows the dice face image, the count as ×N, the prop icon from
 * PropTable and the prop amount.
 */
using UnityEngine;
using FairyGUI;

public class GuildSSCFReward : GComponent{
	GLoader img;
	GTextField num;
	GLoader coin;
	GTextField coinNum;
	GGraph effect;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		img = GetChild("result").asLoader;
		num = GetChild("num").asTextField;
		coin = GetChild("coin").asLoader;
		coinNum = GetChild("coinNum").asTextField;
		effect = GetChild("effect").asGraph;
		UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_gonghui",effect,new Vector3(0,0,1000),f.PREFAB_SCALE_IN_GGRAPH,new Vector3(0,180,0),false,true);
	}

	public void setItem(GuildSSCFRewardInfo data,bool isShow){
		if (data == null) {
			return;
		}
		img.url = string.Format("ui://ClubPackage/dice_face{0}",data.PicId);
		num.text = "×"+data.Number.ToString();
		coin.url = string.Format("ui://HuluUi/{0}",LoadTables.GetInstance().GetValue<PropTable>(data.PropId).Pic);
		coinNum.text = data.PropNum.ToString();
		// isShow only toggles the effect's visibility. The effect itself is started once, at
		// construction.
		effect.visible = isShow;
	}
}
