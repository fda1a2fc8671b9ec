/*
 * One row of a consignment listing, filled by SetData from a ConsignInfo and the matching
 * PropTable entry. The type passed in sets the button's meaning: 1 labels it for withdrawing one's
 * own listing, 2 for buying, and other values leave its title as it was. A click checks the
 * player's VIP level and then opens a two-button confirm dialog. The dialog's confirm callback
 * sends the matching HTTP request. OnGetResult shows the server message and refreshes the bag on
 * code 0.
 */
using FairyGUI;
using UnityEngine;
public class ConsignItem:GComponent
{
    GLoader icon;
    GTextField itemName;
    GTextField ConsignId;
    GTextField time;
    GTextField coinNum;
    GTextField num;
    GButton button;
    int consignType;
    ConsignInfo consignInfo;
    public ConsignItem()
    {
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        icon =GetChild("icon").asLoader;
		itemName = GetChild("name").asTextField;
		ConsignId = GetChild("list_num").asTextField;
		time = GetChild("times").asTextField;
		coinNum = GetChild("money").asTextField;
		num = GetChild("Count").asTextField;
		button = GetChild("bt_buy").asButton;
        button.onClick.Set(OnClick);
    }
    public void SetData(ConsignInfo info,int type)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(info.PropID);
        icon.url = string.Format("ui://HuluUi/{0}",prop.Pic);
        itemName.text = prop.PropName;
        ConsignId.text = info.RID.ToString();
        time.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(113).msg,info.ExpireTime);
        coinNum.text = info.ShopScore.ToString();
        num.text = info.Numbers.ToString();
        // consignType and consignInfo are kept because OnClick and the request methods run later,
        // from the dialog callback, and read them then.
        consignType = type;
        consignInfo = info;
       
        if (consignType==1)//下架
        {
            button.title = LoadTables.GetInstance().GetValue<Game_StringTable>(117).msg;
        }
        else if (consignType==2)//抢购
        {

            button.title =LoadTables.GetInstance().GetValue<Game_StringTable>(116).msg;
        }
    }
    void OnClick()
    {
        // A VIP level below the one VipFunctionTable returns for function 3 only shows a tip, so
        // no dialog opens for either type.
        if (MainUI.LoginMsg.lGameVIPLV<VipFunctionTable.GetVipLevel(3))//没通过VIP验证
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(141).msg);
            return;
        }
        if (consignType == 1)//下架
        {
            TipsBox.Instance.ShowTwoBtnTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(118).msg,LoadTables.GetInstance().GetValue<Game_StringTable>(117).msg,string.Empty,string.Empty,CancelConsign);
        }
        else if (consignType == 2)//抢购
        {
            // The buy prompt is formatted from the price and name text that SetData last wrote,
            // with string 28 inserted between them.
            TipsBox.Instance.ShowTwoBtnTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(27).msg, coinNum.text, LoadTables.GetInstance().GetValue<Game_StringTable>(28).msg, itemName.text), 
                LoadTables.GetInstance().GetValue<Game_StringTable>(116).msg, string.Empty, string.Empty, BuyConsign);
        }

    }

    void OnGetResult(HttpConvert convert)
    {
        TipsBox.Instance.ShowTipsBox(convert.msg);
        // The bag is refreshed only on code 0; every other code just shows the message.
        if (convert.code == 0)
        {
            Bag.Instance.RefreshBag();
        }
    }
    void CancelConsign()
    {
        // The withdraw request identifies the listing by its RID together with the logged-in user
        // id.
        HttpHelper.Instance.requestCanelConsign<string>("InterfaceQpApi/Knapsack/SetMySalePropToGamerRevoke.aspx", OnGetResult, MainUI.LoginMsg.dwUserID.ToString(), consignInfo.RID.ToString());
    }
    void BuyConsign()
    {
        
        // The buy request sends the listing's whole Numbers count, so the full quantity is
        // requested, along with the value stored under the "password" PlayerPrefs key.
        HttpHelper.Instance.requestBuyConsign<string>("InterfaceQpApi/Knapsack/SetMyBuySaleProp.aspx", OnGetResult, MainUI.LoginMsg.dwUserID.ToString(), consignInfo.RID.ToString(), consignInfo.Numbers.ToString(), UnityEngine.PlayerPrefs.GetString("password"));
        
    }
}
