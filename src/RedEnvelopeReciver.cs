/*
 * List row for one red-envelope receiver, showing the nickname and the amount followed by currency
 * string 28 when HbType is 1, or string 29 otherwise.
 */
using UnityEngine;
using FairyGUI;

public class RedEnvelopeReciver : GComponent{

	GTextField name;
	GTextField money;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		name = GetChild("name").asTextField;
		money = GetChild("money").asTextField;
	}

	public void setItem(ReceiverRedEnvelopeInfo data){
		name.text = data.NickName;
		money.text = data.GetMoney +(data.HbType == 1 ? LoadTables.GetInstance ().GetValue<Game_StringTable> (28).msg : LoadTables.GetInstance ().GetValue<Game_StringTable> (29).msg);
	}

}
