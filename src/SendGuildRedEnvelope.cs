/*
 * Popup singleton that lists the red envelopes the user can send in a guild. SetData stores the
 * guild ID, and both OnOpen and the public Refresh request the user's envelope list. The callback
 * sorts that list by price and shows how many sends remain. Each row is a SendRedEnvelopeContent
 * given its item and the guild ID, and a successful send from a row calls Refresh again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class SendGuildRedEnvelope : BaseUIForm{

	GList list;
	GTextField state;

	private static SendGuildRedEnvelope _instance;

	private SendRedEnvelopeData data;

	private int GuildId;

	public static SendGuildRedEnvelope Instance{
		get{
			if(_instance == null){
				_instance = new SendGuildRedEnvelope();
				_instance.FormMode = UIFormMode.Popup;
			}
			return _instance;
		}
	}

	protected override void OnInit(){
		base.OnInit();
		contentPane = UIPackage.CreateObject("ClubPackage", "SendGuildRedEnvelope").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		GComponent com = contentPane.GetChild ("Content").asCom;
		list = com.GetChild ("list").asList;
		state = com.GetChild ("num").asTextField;
		com.GetChild ("frame").asCom.GetChild ("closeButton").onClick.Set (close);
		list.itemRenderer = ListRender;
	}

	public override void SetData(params object[] arvgs){
		base.SetData(arvgs);
		if (arvgs.Length > 0)
			GuildId = (int)arvgs [0];
	}
		

	protected override void OnOpen(){
		base.OnOpen ();
		Refresh ();
	}


	//刷新发的红包
	public void Refresh(){
		Singleton<HttpHelper>.Instance.requestUIDTime<SendRedEnvelopeData> ("InterfaceQpApi/Society/Hongbao/ClubMyHongbaoList.aspx", HttpCallBack, MainUI.LoginMsg.dwUserID.ToString());
	}

	#region HTTP回调
	private void HttpCallBack(HttpConvert http){
		if (http.data == null) {
			TipsBox.Instance.ShowTipsBox(http.msg);
			return;
		}
		data = (SendRedEnvelopeData)http.data;
		// With no list the rows are cleared, but the remaining-count text keeps its previous
		// value.
		if (data.List == null) {
			list.numItems = 0;
			return;
		}
		// Sorts ascending by Price, cheapest first.
		data.List.Sort ((a,b) => a.Price - b.Price);
		list.numItems = data.List.Count;
		// Shows remaining over limit; for example, SendLimit 5 and SentNum 2 give "3/5".
		state.text = string.Format("{0}/{1}", data.SendLimit - data.SentNum, data.SendLimit);
	}

	#endregion

	#region 列表渲染
	private void ListRender(int index,GObject obj){
		// Rows must be SendRedEnvelopeContent components for this cast to succeed.
		SendRedEnvelopeContent sand = (SendRedEnvelopeContent)obj;
		sand.setData (data.List [index], GuildId);
	}
	#endregion

	#region 退出方法
	protected override void OnClose ()
	{
		UIManager.Instance.RemoveUIForm("SendGuildRedEnvelope");
	}

	private void close(){
		UIManager.Instance.CloseOrReturnUIForms("SendGuildRedEnvelope");
	}
	#endregion
}

public class SendRedEnvelopeData{
	public int SendLimit;
	public int SentNum;
	public List<SendRedEnvelopeInfo> List;
}

public class SendRedEnvelopeInfo{
	public int PropID;
	public string PropName;
	public string Description;
	public int Price;
	public int CurrencyType;
	public int Money;
	public int MaxReceiver;
	public int RewardNum;
	public int HbType;
	public int ConfigId;
	public int Num;
}
