/*
 * Row for one sendable red envelope. setData remembers the item and guild ID and fills the icon,
 * name, count text, reward values and a currency icon chosen by CurrencyType. The send button
 * builds a confirmation message and sends the request only after confirmation, with type "1" when
 * Num is above 0 and "2" otherwise. isSend blocks a second request until sendCallBack runs, and a
 * successful send refreshes both GuildRedEnvelopes and the SendGuildRedEnvelope list.
 */
using System;
using UnityEngine;
using FairyGUI;
public class SendRedEnvelopeContent:GComponent{
	GLoader icon;
	GTextField name;
	GTextField num;
	GTextField money;
	GTextField value;
	GLoader coin;
	GTextField coinNum;
	GButton sendBtn;

	GObject moneyShow;
	GObject numShow;

	SendRedEnvelopeInfo info;
	int GuildId;
	bool isSend;

	DateTime time;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		icon = GetChild("icon").asLoader;
		name = GetChild("name").asTextField;
		num = GetChild("num").asTextField;
		money = GetChild("money").asTextField;
		value = GetChild("vlue").asTextField;
		coin = GetChild("coin").asLoader;
		coinNum = GetChild("coinNum").asTextField;
		sendBtn = GetChild("send").asButton;
		moneyShow = GetChild ("qian");
		numShow = GetChild ("shuliang");
		sendBtn.onClick.Set(sendButtonClick);
	}

	public void setData(SendRedEnvelopeInfo data,int guildId){
		info = data;
		GuildId = guildId;
		//基本信息
		icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(data.PropID).Pic);
		name.text = data.PropName;
		num.text = string.Format (LoadTables.GetInstance ().GetValue<Game_StringTable> (68).msg, data.Num);
		// moneyShow appears when Num is 0 and numShow when Num is positive; a negative Num hides
		// both.
		moneyShow.visible = data.Num == 0;
		numShow.visible = data.Num > 0;
		money.text = data.Money.ToString();
		value.text = data.RewardNum.ToString();
		// Currency types other than 1, 3 and 8 leave the coin loader's url as it was.
		switch (data.CurrencyType) {
		case 1:
			coin.url = string.Format("ui://HuluUi/{0}","icon_jinbi");
			break;
		case 3:
			coin.url = string.Format("ui://HuluUi/{0}","icon_gold");
			break;
		case 8:
			coin.url = string.Format("ui://HuluUi/{0}","icon_gongxian");
			break;
		}
		coinNum.text = string.Format("x{0}",data.Price);
	}

	private void sendButtonClick(){
		string msg = string.Empty;
		string type = "1";
		if (info.Num > 0) {
			msg = string.Format (LoadTables.GetInstance ().GetValue<Game_StringTable> (58).msg, info.PropName);
			type = "1";
		} else {
			// For currency types other than 3, 8 and 1, msg stays empty, yet the dialog is still
			// shown and type "2" is still sent on confirm.
			if (info.CurrencyType == 3) {
				msg = string.Format (LoadTables.GetInstance ().GetValue<Game_StringTable> (59).msg, info.Price,LoadTables.GetInstance().GetValue<Game_StringTable> (29).msg,info.PropName);
			}else if(info.CurrencyType == 8){
				msg = string.Format (LoadTables.GetInstance ().GetValue<Game_StringTable> (59).msg, info.Price,LoadTables.GetInstance().GetValue<Game_StringTable> (108).msg,info.PropName);
			}else if(info.CurrencyType == 1){
				msg = string.Format (LoadTables.GetInstance ().GetValue<Game_StringTable> (59).msg, info.Price,LoadTables.GetInstance().GetValue<Game_StringTable> (28).msg,info.PropName);
			}
			type = "2";
		}
		TipsBox.Instance.ShowTwoBtnTipsPanel (msg, string.Empty, string.Empty, string.Empty,
			delegate() {
				// isSend is set before the request and cleared only in sendCallBack, so repeated
				// confirmations while a request is pending are ignored.
				if (!isSend) {        
					isSend = true;
					time = DateTime.Now;
					Singleton<HttpHelper>.Instance.requestSendRedEnvelope<string> ("InterfaceQpApi/Society/Hongbao/ClubSendHongbao.aspx", sendCallBack,
						new string[]{ MainUI.LoginMsg.dwUserID.ToString(),GuildId.ToString(), info.ConfigId.ToString (), type});
				}
				}, null, null);
	}

	private void sendCallBack(HttpConvert http){
		isSend = false;
		// Logs the time since the request was sent, measured from time, which is set in the
		// confirmation handler.
		Debug.Log (DateTime.Now-time);
		if (http.code == 103013) {
			UIManager.Instance.CleanUIForms();
			UIManager.Instance.ShowUIForms("MainUI");
			TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(70).msg);
		} else {
			TipsBox.Instance.ShowTipsBox(http.msg);
			if (http.code == 0) {
				GuildRedEnvelopes.Instance.Refesh();
				SendGuildRedEnvelope.Instance.Refresh();
			}
		}
	}

}
