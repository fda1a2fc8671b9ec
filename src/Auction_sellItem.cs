/*
 * Binds one consigned item to a list row. SetData fills the name, the grade-coloured grade text,
 * count, icon, grade frame, price and a two-part expiry text, and it stores the row index. The
 * click callback is attached once per row object, so a reused row reports the index it was last
 * bound to.
 */
using UnityEngine;
using FairyGUI;
using System;
public class Auction_sellItem : GButton
{
    GLoader ItemIcon;
    GLoader box;
    GTextField Count;
    GTextField iconName;
    GTextField quality;
    GTextField time;
    GTextField price;
    int index;
    Action<int> OnClick;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        GComponent icon = GetChild("icon").asCom;
        ItemIcon = icon.GetChild("ItemIcon").asLoader;
        box = icon.GetChild("box").asLoader;
        Count = icon.GetChild("Count").asTextField;
        iconName = GetChild("iconName").asTextField;
        quality = GetChild("quality").asTextField;
        time = GetChild("time").asTextField;
        price = GetChild("price").asTextField;
    }
    public void SetData(int index,SellPropData data, Action<int> OnClickitem)
    {
        this.index = index;
        PropTable itemData = LoadTables.GetInstance().GetValue<PropTable>(data.PropID);
        iconName.text = data.PropName;
        // The grade label text comes from string-table entry 269 plus Grade.
        quality.text = UIUtility.Instance.SetEquipNameColor(data.Grade, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + data.Grade).msg);
        Count.text = data.Numbers.ToString();
        ItemIcon.icon =string.Format("ui://HuluUi/{0}", itemData.Pic);
        // Grade 0 uses the plain slot frame, and any other grade picks pz_box with that number;
        // for example grade 3 gives pz_box3.
        if (data.Grade == 0)
        {
            box.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            box.url = string.Format("ui://BagPackage/pz_box{0}", data.Grade);
        }
        price.text = data.ShopScore.ToString();
        // ExpireTime is split by 60 into quotient and remainder, and each goes into its own format
        // string; for example 125 gives 2 and 5.
        time.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(362).msg, int.Parse(data.ExpireTime)/60)+
            string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(363).msg, int.Parse(data.ExpireTime) % 60);
       // This guard keeps handlers from stacking when the virtual list rebinds the row; a later,
       // different callback is ignored.
       if (OnClick==null && OnClickitem!=null)
       {
            this.onClick.Add(ItemOnClick);   
            OnClick= OnClickitem;
       }
    }
    void ItemOnClick()
    {
        if (OnClick!=null)
        {
            OnClick(index);
        }
        
    }

}
