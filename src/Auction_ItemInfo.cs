/*
 * Shows one of the role's listings and takes it down. SetSellData fills the fields from the
 * listing and the prop table, and keeps the listing. Cancel asks for confirmation and sends a
 * revoke for the kept listing's RID. OnCancel shows the server message and, on success, reloads
 * the bag tab.
 */
using FairyGUI;

/// <summary>
/// Detail of one of the role's listings, with the button that takes it down.
/// </summary>
public class Auction_ItemInfo : GComponent
{
    GLoader icon;
    GLoader box;
    GTextField nameTxt;
    GTextField count;
    GTextField price;
    GTextField desc;
    SellPropData data;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("ItemIcon").asLoader;
        box = GetChild("box").asLoader;
        nameTxt = GetChild("ItemName").asTextField;
        count = GetChild("Count").asTextField;
        price = GetChild("price").asTextField;
        desc = GetChild("ItemDesc").asTextField;
        GetChild("cancel").onClick.Set(Cancel);
    }

    public void SetSellData(SellPropData data)
    {
        this.data = data;
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(data.PropID);
        icon.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        // Grade 0 uses the plain slot frame, and any other grade picks the frame named by its
        // number; for example, grade 3 gives pz_box3.
        box.url = data.Grade == 0 ? "ui://BagPackage/bb_gezi2" : string.Format("ui://BagPackage/pz_box{0}", data.Grade);
        nameTxt.text = UIUtility.Instance.SetEquipNameColor(data.Grade, data.PropName);
        count.text = data.Numbers.ToString();
        price.text = data.ShopScore.ToString();
        desc.text = prop.Description;
    }

    void Cancel()
    {
        TipsBox.Instance.ShowTwoBtnTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(118).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(117).msg, string.Empty, string.Empty, () =>
        {
            HttpHelper.Instance.requestCanelConsign<string>("InterfaceQpApi/Knapsack/SetMySalePropToGamerRevoke.aspx", OnCancel, MainUI.LoginMsg.dwUserID.ToString(), data.RID.ToString());
        });
    }

    void OnCancel(HttpConvert convert)
    {
        TipsBox.Instance.ShowTipsBox(convert.msg);
        if (convert.code == 0)
        {
            // Only a successful revoke reloads bagContent; on failure the message alone is shown.
            AuctionPanel.Instance.bagContent.Show();
        }
    }
}
