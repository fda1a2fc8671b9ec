/*
 * List item for one best-reward entry, showing the player's nickname, the reward icon loaded from
 * HuluUi by RewardIcon, and the reward amount.
 */
using UnityEngine;
using FairyGUI;

public class GuildSSCFGetReward : GComponent{
	GTextField username;
	GLoader coin;
	GTextField coinNum;	

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		username = GetChild("name").asTextField;
		coin = GetChild("coin").asLoader;
		coinNum = GetChild("coinNum").asTextField;
	}

	public void setItem(GuildSSCFBestRewardInfo data){
		username.text = data.NickName;
		coin.url = string.Format("ui://HuluUi/{0}",data.RewardIcon);
		coinNum.text = data.RewardNum.ToString();
	}

}
