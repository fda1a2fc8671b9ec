/*
 * Popup singleton that shows received gifts, either as one list or as a sequence of lists. SetData
 * takes a gift list and, optionally, a list of gift lists. OnOpen shows the first one and reveals
 * the OK button after 0.5 seconds. A repeating 2-second timer then steps through the remaining
 * groups and closes the panel after the last one. OnClose clears both lists and stops both timers,
 * so each opening needs fresh data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class ReceiveRewardPanel : BaseUIForm{
	
	GGraph effect;
	GList rewardList;
	GButton okBtn;

	//显示奖励的数据
	private List<Gift> data;

	private List<List<Gift>> datals;

	private int count;

	public static ReceiveRewardPanel _instance;

	public static ReceiveRewardPanel Instance{
		get{
			if(_instance == null){
				_instance = new ReceiveRewardPanel();
				_instance.FormMode = UIFormMode.Popup;
			}
			return _instance;
		}
	}

	public override void SetData(params object[] arvgs){
		base.SetData(arvgs);
		if (arvgs.Length > 0)
			data = (List<Gift>)arvgs [0];
		if (arvgs.Length > 1)
			datals = (List<List<Gift>>)arvgs [1]; 
	}


	protected override void OnInit(){
		base.OnInit();
		contentPane = UIPackage.CreateObject("ClubPackage", "prize").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		rewardList = contentPane.GetChild("gift_list").asList;
		effect = contentPane.GetChild ("effect").asGraph; 
		okBtn = contentPane.GetChild ("okBtn").asButton;
		okBtn.onClick.Set (onOk);
		rewardList.itemRenderer = ListRender;
	}

	protected override void OnOpen ()
	{
		base.OnOpen ();
		count = 0;
		okBtn.visible = false;
		UIUtility.Instance.PlayEffect ("Prefabs_Effect/ui_vip_gxhd", effect, new Vector3 (0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3 (0, 0, 0),false,true);
		// When only groups were given, the first group is shown now and count moves to 1, so
		// nextNum starts at the second group.
		if (data == null && datals != null) {
			data = datals [count];
			count++;
		}
		Timers.inst.Add (0.5f, 0, okShow);
		Timers.inst.Add (2f, 0, nextNum);
		rewardList.numItems = data.Count;
	}

	private void okShow(object o){
		okBtn.visible = true;
		// The timer repeats until removed, so okShow stops itself after its first call.
		Timers.inst.Remove (okShow);
	}

	//控制下一组奖励的显示
	private void nextNum(object o){
		// For example, three groups with no single list show group 0 on open, groups 1 and 2 at 2
		// and 4 seconds, and close the panel at 6 seconds. A single list without groups closes at
		// 2 seconds.
		if (datals != null && count < datals.Count) {
			UIUtility.Instance.PlayEffect ("Prefabs_Effect/ui_vip_gxhd", effect, new Vector3 (0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3 (0, 0, 0),false,true);
			data = datals [count];
			rewardList.numItems = data.Count;
			count++;
		} else {
			Timers.inst.Remove (nextNum);
			close();
		}
	}


	private void ListRender(int index,GObject obj){
		GComponent com = obj.asCom;
		PropTable pT = LoadTables.GetInstance ().GetValue<PropTable> (data [index].GiftID);
		com.GetChild ("prize").asCom.GetChild ("count").asTextField.text = data [index].GiftNOD.ToString ();
		com.GetChild ("prize").asCom.GetChild ("prize_icon").asLoader.url = string.Format("ui://HuluUi/{0}",pT.Pic);
		com.GetChild ("prize").asCom.GetChild ("box").asLoader.url =  string.Format("ui://BagPackage/pz_box{0}",pT.Quality);
		com.GetChild ("prize").asCom.GetChild ("name").asTextField.text = pT.PropName;
		// Each rendered row starts its own gift effect in effect_prize.
		UIUtility.Instance.PlayEffect ("Prefabs_Effect/ui_vip_gxhd_2", com.GetChild ("effect_prize").asGraph, new Vector3 (0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3 (0, 0, 0),false,true);
	}


	#region 退出方法
	protected override void OnClose ()
	{
		data = null;
		datals = null;
		Timers.inst.Remove(okShow);
		Timers.inst.Remove(nextNum);
		UIManager.Instance.RemoveUIForm("ReceiveRewardPanel");
	}

	private void close(){
		UIManager.Instance.CloseOrReturnUIForms("ReceiveRewardPanel");
	}
	#endregion

	private void onOk(){
		Timers.inst.Remove (nextNum);
		close ();
	}


}
