/*
 * Draws one slot of the bag grid from a prop count, an equipment record or a consigned item, or as
 * an empty slot. Each SetItem overload stores the row index and sets the icon, count and quality
 * frame. It then calls OnItemConsign to make the slot clickable and attach the click callback
 * once. SetSelect drives the button controller for the highlight. A click reaches the callback
 * with the stored index only while the slot shows an icon, so slots cleared by SetNull stay
 * silent.
 */
using UnityEngine;
using FairyGUI;
using System;
public class BagItem : GButton
{
    GLoader ItemIcon;
    GTextField Count;
    GLoader box;
    GObject Wearing;
    GTextField Player;
    Action<int> OnClick;
    int index;
    Controller select;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        select= GetController("button");
        ItemIcon = GetChild("ItemIcon").asLoader;
        Count = GetChild("Count").asTextField;
        box = GetChild("box").asLoader;
        Wearing = GetChild("zhuangbei");
        Player = GetChild("wazhuangbei").asTextField;       
    }
    /// <summary>
    /// Selected maps to controller page 1, unselected to page 0.
    /// </summary>
    public void SetSelect(bool isSelect)
    {
        if (isSelect)
        {
            select.selectedIndex = 1;
        }
        else
        {
            select.selectedIndex = 0;
        }
    }
    public void SetItem(int index, int Ccount, int id, Action<int> OnClickitem)
    {
        this.index = index;
        // A count of 1 leaves the text blank; for example 5 shows "5".
        Count.text = Ccount != 1 ? Ccount.ToString() : string.Empty;
        Wearing.visible = false;
        PropTable itemData = LoadTables.GetInstance().GetValue<PropTable>(id);
        ItemIcon.url =string.Format("ui://HuluUi/{0}", itemData.Pic);
        // The frame follows the prop table's Quality: 0 gives the plain slot, and 2 gives pz_box2.
        if (itemData.Quality == 0)
        {
            box.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            box.url = string.Format("ui://BagPackage/pz_box{0}", itemData.Quality);
        }
        OnItemConsign(OnClickitem);
    }

    public void SetItem(int index, EquipmentInfo item, Action<int> OnClickitem)
    {
        this.index = index;
        Count.text = string.Empty;
        EquipmentListTable itemData = LoadTables.GetInstance().GetValue<EquipmentListTable>(item.EquipmentId);
        ItemIcon.url = string.Format("ui://HuluUi/{0}", itemData.EPIcon);
        // The equipment frame uses the record's own grade, not a table value.
        if (item.EquipmentGrade == 0)
        {
            box.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            box.url = string.Format("ui://BagPackage/pz_box{0}", item.EquipmentGrade);
        }
        if (item.FortId==0)
        {
            Wearing.visible = false;
        }
        else
        {
            Wearing.visible = true;
        }
        // A non-zero FortId shows the marker, and the text joins that cannon's name with
        // string-table entry 268.
        Player.text = item.FortId != 0 ? LoadTables.GetInstance().GetValue<CannonTable>(item.FortId).cannonName + LoadTables.GetInstance().GetValue<Game_StringTable>(268).msg: string.Empty;
        OnItemConsign(OnClickitem);
    }
    public void SetItem(int index, SellPropData item, Action<int> OnClickitem)
    {
        this.index = index;
        Wearing.visible = false;
        Count.text = item.Numbers != 1 ? item.Numbers.ToString() : string.Empty;
        PropTable itemData = LoadTables.GetInstance().GetValue<PropTable>(item.PropID);
        ItemIcon.url = string.Format("ui://HuluUi/{0}", itemData.Pic);
        // The frame comes from the prop table's Quality for PropID, not from the listing's own
        // Grade.
        if (itemData.Quality == 0)
        {
            box.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            box.url = string.Format("ui://BagPackage/pz_box{0}", itemData.Quality);
        }
        OnItemConsign(OnClickitem);
    }
    void OnItemConsign(Action<int> OnClickitem)
    {
        this.touchable = true;
        // Slots are reused, so the handler is added only on the first bind; later callbacks are
        // ignored while index keeps updating.
        if (OnClick == null && OnClickitem!=null)
        {
            this.onClick.Add(ConsiginClick);
            OnClick = OnClickitem;
        }
       
    }
    public void SetNull()
    {
        this.Count.text = string.Empty;
        ItemIcon.icon = string.Empty;
        // An empty slot gets the gezi1 frame, which differs from gezi2, the frame used for quality
        // 0.
        box.url = "ui://BagPackage/bb_gezi1";
        SetSelect(false);
        // The slot stays untouchable until a SetItem call runs OnItemConsign again.
        this.touchable = false;
        Wearing.visible = false;
    }
    void ConsiginClick()
    {
        // On a GLoader, icon reads the same value as url, so a slot emptied by SetNull ignores
        // clicks.
        if (OnClick!=null && ItemIcon.icon!= string.Empty)
        {
            OnClick(index);
        }
    }
}
