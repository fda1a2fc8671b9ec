/*
 * Popup singleton that opens a guild red envelope and lists who received it. SetData stores the
 * envelope info. OnOpen sends a receive request first when Available is "Y", and that callback
 * then fetches the detail; otherwise the detail is fetched directly. The detail callback fills the
 * sender name, the currency icon, the background, the user's own amount and a summary line, then
 * sizes the virtual list of receivers. Both callbacks handle code 103013 by clearing all forms and
 * returning to MainUI.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class OpenGuildRedEnvelope : BaseUIForm{

	GTextField playerName;
	GLoader coin;
	GTextField num;
	GTextField state;
	GList list;
	GButton createBtn;
	GLoader bgbox;
	private static OpenGuildRedEnvelope _instance;

	private GuildRedEnvelopeInfo info;
	private List<ReceiverRedEnvelopeInfo> data;

	public static OpenGuildRedEnvelope Instance{
		get{
			if(_instance == null){
				_instance = new OpenGuildRedEnvelope();
				_instance.FormMode = UIFormMode.Popup;
			}
			return _instance;
		}
	}



	protected override void OnInit(){
		base.OnInit();
		contentPane = UIPackage.CreateObject("ClubPackage", "OpenGuildRedEnvelope").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		GComponent obj = contentPane.GetChild("Content").asCom;
		playerName = obj.GetChild("name").asTextField;
		coin = obj.GetChild("coin").asLoader;
		num = obj.GetChild("coinNum").asTextField;
		state = obj.GetChild("state").asTextField;
		list = obj.GetChild("list").asList;
		createBtn = contentPane.GetChild("close").asButton;
		bgbox = obj.GetChild("bgbox").asLoader;
		createBtn.onClick.Set(close);
		list.itemRenderer = ListRender;
		list.SetVirtual();
	}

	/// <summary>
	/// Because the form is a singleton, info keeps the last envelope passed in. A null or empty
	/// argument array leaves it unchanged.
	/// </summary>
	public override void SetData(params object[] arvgs){
		base.SetData(arvgs);
		if (arvgs == null)
			return;
		if (arvgs.Length > 0)
			info = (GuildRedEnvelopeInfo)arvgs [0];
	}

	protected override void OnOpen ()
	{
		base.OnOpen ();
		//发送领取红包请求
		if (info.Available == "Y") {
			Singleton<HttpHelper>.Instance.requestReceiveRedEnvelope<string> ("InterfaceQpApi/Society/Hongbao/ClubReceiveHongbao.aspx", HttpCallBack,
				new string[]{ MainUI.LoginMsg.dwUserID.ToString (), info.ClubID.ToString (), info.ID.ToString () });
		} else {
			getData ();
		}
	}

	private void HttpCallBack(HttpConvert http){
		if(http.code == 103013){
			UIManager.Instance.CleanUIForms();
			UIManager.Instance.ShowUIForms("MainUI");
			TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(70).msg);
		}else{
			TipsBox.Instance.ShowTipsBox(http.msg);
			// Only a successful receive (code 0) refreshes GuildRedEnvelopes. The detail is still
			// fetched for any code other than 103013, so the panel shows the envelope's state
			// either way.
			if(http.code == 0){
				GuildRedEnvelopes.Instance.Refesh();
			}
			getData ();
		}

	}

	/// <summary>
	/// Sends the user ID, club ID and envelope ID to the detail endpoint; HttpCallBack1 handles the
	/// reply.
	/// </summary>
	public void getData(){
		Singleton<HttpHelper>.Instance.requestGuildRedEnvelopesInfo<ReceiverRedEnvelopeData>("InterfaceQpApi/Society/Hongbao/ClubHongbaoDetail.aspx",HttpCallBack1,new string[]{MainUI.LoginMsg.dwUserID.ToString(),info.ClubID.ToString(),info.ID.ToString()});
	}

	private void HttpCallBack1(HttpConvert http){
		if (http.code == 103013) {
			UIManager.Instance.CleanUIForms();
			UIManager.Instance.ShowUIForms("MainUI");
			TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(70).msg);
		} else {
			ReceiverRedEnvelopeData receiveData = ((ReceiverRedEnvelopeData)http.data);
			// A null payload leaves the panel's earlier content in place and shows only the server
			// message.
			if (receiveData == null) {
				TipsBox.Instance.ShowTipsBox(http.msg);
				return;
			}
			data = receiveData.List;
			playerName.text = receiveData.NickName;
			// HbType 1 selects the icon_jinbi coin and the redbag_big2 background, and any other
			// value selects icon_gold and redbag_big1. The summary line picks currency string 28
			// or 29 the same way.
			coin.url = string.Format("ui://HuluUi/{0}", receiveData.HbType == 1 ? "icon_jinbi" : "icon_gold");
			bgbox.url = string.Format("ui://ClubPackage/{0}", receiveData.HbType == 1 ? "redbag_big2" : "redbag_big1");
			num.text = receiveData.SelfGetMoney.ToString();
			state.text = string.Format (LoadTables.GetInstance ().GetValue<Game_StringTable> (66).msg, receiveData.CurrReceiver, receiveData.MaxReceiver, receiveData.GetMoney, receiveData.Money, receiveData.HbType == 1 ? LoadTables.GetInstance ().GetValue<Game_StringTable> (28).msg : LoadTables.GetInstance ().GetValue<Game_StringTable> (29).msg);
			// Setting numItems makes the virtual list call ListRender for the visible rows, which
			// read from the data assigned above.
			list.numItems = receiveData.List.Count;
		}
	}

	private void ListRender(int index,GObject obj){
		// The list's items must be RedEnvelopeReciver components, or this cast throws.
		RedEnvelopeReciver re = (RedEnvelopeReciver)obj;
		re.setItem (data [index]);
	}

	#region 退出方法
	protected override void OnClose ()
	{
		UIManager.Instance.RemoveUIForm("OpenGuildRedEnvelope");
	}

	private void close(){
		UIManager.Instance.CloseOrReturnUIForms("OpenGuildRedEnvelope");
	}
	#endregion

}

/// <summary>
/// Shape of the detail response: totals, receiver counts, the current user's share and one entry
/// per receiver.
/// </summary>
public class ReceiverRedEnvelopeData{
	public int HbType;
	public int Money;
	public int GetMoney;
	public int SelfGetMoney;
	public int MaxReceiver;
	public int CurrReceiver;
	public string NickName;
	public List<ReceiverRedEnvelopeInfo> List;
}

public class ReceiverRedEnvelopeInfo  {
	public string NickName;
	public int HbType;
	public int GetMoney;
	public string GetTime;
}
