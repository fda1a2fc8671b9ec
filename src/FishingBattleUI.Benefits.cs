/*
 * Part of the battle UI that reacts to the benefits-info reply, orders props by quality, and
 * handles several panel visibility steps.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public partial class FishingBattleUI : BaseUIForm
{
	void HttpUserGetBenefitsInfoHandler(HttpConvert hc)
	{
		if (hc.code == 0)
		{
			UserGetBenefitsInfoData showData = (UserGetBenefitsInfoData) hc.data;
			Debug.Log($"<color=#FF0000>UserGetBenefitsInfo Number, MaxNumber:</color> {showData.Number} , {showData.MaxNumber}");
			// Offers the claim only while uses remain; e.g. MaxNumber 3 and Number 1 puts 2 in the
			// text. UserGetBenefitsInfo is passed as a button callback.
			if (showData.Number < showData.MaxNumber)
			{
				int vipLv = LoadTables.GetInstance().GetValue<VipFunctionTable>((int) MainUI.LoginMsg.lGameVIPLV).Quota;
				string tips = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(145).msg, vipLv, showData.MaxNumber - showData.Number);
				TipsBox.Instance.ShowTwoBtnTipsPanel(tips, string.Empty, LoadTables.GetInstance().GetValue<Game_StringTable>(31).msg,
					LoadTables.GetInstance().GetValue<Game_StringTable>(32).msg, UserGetBenefitsInfo, null, null);
			}
		}
	}

	static int PropCompare(int propID1, int propID2)
	{
		PropTable p1 = LoadTables.GetInstance().GetValue<PropTable>(propID1);
		PropTable p2 = LoadTables.GetInstance().GetValue<PropTable>(propID2);
		// Sorts higher Quality first: p1 Quality 2 and p2 Quality 5 return 3, which places propID1
		// after propID2.
		int ret = p2.Quality - p1.Quality;
		return ret;
	}

	private void SubscribeEvent()
	{
		RegisterBattleMessages();
	}

	void HideAllMsgOnUI()
	{
		layerMsg.visible = false;
		waveTips.visible = false;
		checkpoint.visible = false;
	}

	void btn_ShenLinSP_Hit()
	{
		// Closes the control panel, then keeps it touchable and shows the cannon seat.
		SetControlPanelOpen(false, 4);
		isSeatShown = true;
		controlPanel.touchable = true;
		SetCannonSeatVisible(true);
	}
}
