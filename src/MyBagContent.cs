/*
 * Bag page with an item grid on the left and a detail view on the right. SetData groups the
 * player's props by their PropTable BelongTab into lists keyed 0 to 4, and SetEquipment keeps only
 * equipment whose FortId is 0; both then redraw the current tab. Tab 3 shows equipment, and any
 * other tab n shows the prop list under key n + 1. Selecting a cell fills the detail view, and for
 * equipment or tab-2 props it also starts an HTTP request whose callback fills stars, percentages
 * and gem rows. The buttons open the use, sell, resolve and training forms for the current
 * selection.
 */
using System.Collections.Generic;
using FairyGUI;

using UnityEngine;

/*
 * 二级页面  背包
 * */
public class MyBagContent : GComponent
{
    //左边ItemList
    GList ItemList;

    GTextField ItemName;
    GTextField ItemUseLimit;
    GTextField ItemDesc;
    GLoader goods;
    GButton use;
    GButton sell;
    GTextField goods_num;
    const int Cells_Num = 4;//每行物品个数

    //右边
    GObject pinzhi;
    GList star;
    GTextField quality;
    GTextField lv;
    GTextField baoji;
    GTextField zhimin;
    GTextField zhongji;
    GTextField huixin;
    GButton yijian;
    GObject itemtips;
    GLoader box;
    GObject ItemInfo;
    GObject equipment_info;

    GLoader goods2;
    GLoader box2;
    GComponent icon_zs;
    GTextField ItemName2;

    GTextField quality2;
    GList star2;
    GList zhulin_shuxin;
    /// <summary>
    /// Three parallel name/value slots for equipment attributes, filled in order by
    /// SelectItemRender; slots past the attribute count are hidden.
    /// </summary>
    List<GTextField> shuxingNameTxt;
    List<GTextField> shuxingValueTxt;

    GButton bt_sell;
    /// <summary>
    /// One split socket string per gem slot, rebuilt for each selected equipment; gemRender reads
    /// fields 1 to 3 of the entry for its row.
    /// </summary>
    List<string[]> gemjiuyi=new List<string[]>();

    List<UserPropEntity> bagitems;//道具

    EquipDetailsData equip;

    /// <summary>
    /// Prop lists keyed by BelongTab 0 to 4; UI tab n reads key n + 1.
    /// </summary>
    Dictionary<int, List<UserPropEntity>> tab_item;
    int tab = 1;//当前tab类型
    int curSelect = -1;//当前选中Item

    List<EquipmentInfo> tab_equipment_item;//当前tab装备
    EquipmentInfo equipment;//当前选中的装备

    /// <summary>
    /// Gem data from the last equipment detail request, matched to rows by GrooveType.
    /// </summary>
    List<EquipmentGemData> curGem;

    /// <summary>
    /// Read later by Click_FJ, so it holds the last prop selected on a non-equipment tab.
    /// </summary>
    PropTable  prop;//当前选中的道具表数据
    
    public MyBagContent()
    {
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        bagitems = new List<UserPropEntity>();
        shuxingNameTxt = new List<GTextField>();
        tab_item = new Dictionary<int, List<UserPropEntity>>();
        tab_equipment_item = new List<EquipmentInfo>();
        shuxingNameTxt = new List<GTextField>();
        shuxingValueTxt = new List<GTextField>();

        ItemList = GetChild("ItemList").asList;
        ItemName = GetChild("ItemName").asTextField;
        ItemUseLimit = GetChild("ItemUseLimit").asTextField;
        ItemDesc = GetChild("ItemDesc").asTextField;
        goods = GetChild("goods").asLoader;
        use = GetChild("use").asButton;
        sell = GetChild("sell").asButton;
        goods_num = GetChild("goods_num").asTextField;

        pinzhi = GetChild("pinzhi");
        star = GetChild("star").asList;
        quality = GetChild("quality").asTextField;
        lv = GetChild("lv").asTextField;
        baoji = GetChild("baoji").asTextField;
        zhimin = GetChild("zhimin").asTextField;
        zhongji = GetChild("zhongji").asTextField;
        huixin = GetChild("huixin").asTextField;
        yijian = GetChild("yijianFJ").asButton;
        itemtips = GetChild("itemtips");
        box = GetChild("box").asLoader;
        ItemInfo = GetChild("ItemInfo");
        equipment_info = GetChild("equipment_info");
        goods2 = GetChild("goods2").asLoader;
        box2 = GetChild("box2").asLoader;
        icon_zs = GetChild("icon_zs").asCom;
        ItemName2 = GetChild("ItemName2").asTextField;
        quality2 = GetChild("quality2").asTextField;
        star2 = GetChild("star2").asList;
        zhulin_shuxin = GetChild("zhulin_shuxin").asList;
        shuxingNameTxt.Add(GetChild("gong1_tip").asTextField);
        shuxingNameTxt.Add(GetChild("gong2_tip1").asTextField);
        shuxingNameTxt.Add(GetChild("gong2_tip2").asTextField);
        shuxingValueTxt.Add(GetChild("gong1_num").asTextField);
        shuxingValueTxt.Add(GetChild("gong2_num1").asTextField);
        shuxingValueTxt.Add(GetChild("gong2_num2").asTextField);
        bt_sell = GetChild("bt_sell").asButton;

        ItemList.itemRenderer = ItemListRender;
        star.itemRenderer = StarRender;

        use.onClick.Set(Use);
        sell.onClick.Set(Sell);
        bt_sell.onClick.Set(SellEquipment);

        yijian.onClick.Set(Resolve);

        zhulin_shuxin.itemRenderer = gemRender;
        star2.itemRenderer = star2Render;
        GetChild("FJ").onClick.Set(Click_FJ);

     
    }

    /// <summary>
    /// Maps ids in blocks of four to tiers: 1–4 gives 1, 5–8 gives 2, and so on up to 25–28 giving
    /// 7. Any other id, including 0 and negatives, gives 1. Example: 10 falls in 9–12 and returns
    /// 3.
    /// </summary>
    int TransformButtonTier(int id)
    {
        if (id <= 4 && id>=1)
        {
           return 1;
        }
        else if (id <= 8 && id>=5)
        {
            return 2;
        }
        else if (id <= 12 && id>=9)
        {
            return 3;
        }
        else if (id <= 16 && id>=13)
        {
            return 4;
        }
        else if (id <= 20 && id>=17)
        {
           return 5;
        }
        else if (id <= 24 && id>=21)
        {
            return 6;
        }
        else if (id <= 28 && id>=25)
        {
           return 7;
        }
             return 1;
    }

    void star2Render(int index,GObject item)
    {
        // Star i is lit while i is below Levels, so Levels 3 lights the first three of the five
        // stars that are drawn.
        item.asCom.GetChild("big_star").visible = index < equipment.Levels;
    }



    void OnGetResult(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            // The gem list is stored before numItems is set, because setting it calls gemRender
            // for each of the three socket rows.
            curGem = (List<EquipmentGemData>)convert.data;
            zhulin_shuxin.numItems = 3;
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void gemRender(int index,GObject item)
    {
        EquipmentTips_GemItem gemItem = (EquipmentTips_GemItem)item;
        bool isLocakd = true;
        // A slot unlocks when the equipment grade exceeds field 2 of its socket string. At equal
        // grade it stays locked only while Levels is below field 3. Example: with field 2 = 2,
        // field 3 = 4, grade 2 and Levels 3, the slot is locked.
        if (equipment.EquipmentGrade > int.Parse(gemjiuyi[index][2]))
        {
            isLocakd = false;
        }
        else if (equipment.EquipmentGrade == int.Parse(gemjiuyi[index][2]))
        {
            isLocakd = equipment.Levels < int.Parse(gemjiuyi[index][3]);
        }
        // With no gem data yet, the row is drawn empty but still shows its lock state and
        // requirements.
        if (curGem == null)
        {
            gemItem.SetData(null, gemjiuyi[index][1],isLocakd, int.Parse(gemjiuyi[index][2]), int.Parse(gemjiuyi[index][3]));
            return;
        }
        for (int i = 0; i < curGem.Count; i++)
        {
            // GrooveType is 1-based while the row index is 0-based, so row 0 matches GrooveType 1.
            // When no gem matches, the row falls through to the empty call below.
            if(curGem[i].GrooveType==index+1)
            {
                gemItem.SetData(curGem[i],gemjiuyi[index][1],isLocakd, int.Parse(gemjiuyi[index][2]), int.Parse(gemjiuyi[index][3]));
                return;
            }
        }
        gemItem.SetData(null, gemjiuyi[index][1],isLocakd, int.Parse(gemjiuyi[index][2]), int.Parse(gemjiuyi[index][3]));
    }

    /// <summary>
    /// Clears the grid and hides the prop-side panels; equipment_info is left unchanged.
    /// </summary>
    public void Init()
    {
        ItemList.numItems = 0;
        pinzhi.visible = false;
        itemtips.visible = false;
        ItemInfo.visible = false;
    }

    public void SetData(List<UserPropEntity> itemlist)
    {
        tab_item.Clear();
        if(itemlist!=null)
        {
            // Keys 0 to 4 are created fresh on every call. Props whose BelongTab falls outside
            // that range are dropped.
            for (int i = 0; i <= 4;i++ )
            {
                tab_item.Add(i,new List<UserPropEntity>());
            }
            for (int i = 0; i < itemlist.Count; i++)
            {
                PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(itemlist[i].PropID);
                if (tab_item.ContainsKey(prop.BelongTab))
                {
                    tab_item[prop.BelongTab].Add(itemlist[i]);
                }
            }
            // Only key 2 is filtered, removing entries with UseStatus 3.
            tab_item[2].RemoveAll((UserPropEntity x) => { return x.UseStatus == 3; });//去掉礼包

        }
        
        // The red dot on the second tab button shows when key 2 has items. When itemlist was null
        // the dictionary stays empty, and the Count check keeps the dot hidden.
        Bag.Instance.tabList.GetChildAt(1).asCom.GetChild("red").visible = tab_item.Count>2?tab_item[2].Count > 0 : false;
        // Passing false lets UpdateItem reselect the previous item if it is still in range after
        // the data changes.
        clickTab(tab, false);
    }

    public void SetEquipment(List<EquipmentInfo> allEquipments)
    {
        if (allEquipments != null)
        {
            // FindAll builds a new list holding only entries with FortId 0. A null input clears
            // the current list instead.
            tab_equipment_item = allEquipments.FindAll((EquipmentInfo x) => x.FortId == 0);
        }
        else
        {
            tab_equipment_item.Clear();
        }
        Debug.Log("  allEquipments.Count: " + tab_equipment_item.Count);
        clickTab(tab, false);
    }

    /// <summary>
    /// The parameterless overload is the button handler and only opens ResolvePanel; the string
    /// overload below sends the actual request with the chosen type.
    /// </summary>
    private void Resolve()
    {
        UIManager.Instance.ShowUIForms("ResolvePanel");
    }

    public void Resolve(string type)
    {
        HttpHelper.Instance.requestOneKeyResolveEquip<SendFriendMoneyData>("InterfaceQpApi/battery/FairyRelease.aspx", OnGetResult_Fast, MainUI.LoginMsg.dwUserID.ToString(), type);
    }
    private void OnGetResult_Fast(HttpConvert convert)
    {
        // On success the single Gift in the response is shown in the reward panel and the bag is
        // refreshed; HLTrain's equipment list is refreshed too when that form is showing.
        if(convert.code==0)
        {
            SendFriendMoneyData data=(SendFriendMoneyData)convert.data;
            List<Gift> gifts = new List<Gift>();
            gifts.Add(data.Gift);
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
            Bag.Instance.RefreshBag();
            if(UIManager.Instance.IsShowUIForm("HLTrain"))
            {
                HLTrain.Instance.RefreshEquipList();
            }
        }
        else
        {
            // Failures show a tip only when the server sent a non-empty message.
            if(convert.msg!=string.Empty)
            {
                TipsBox.Instance.ShowTipsBox(convert.msg);
            }
        }
    }

    //切换页签列表
    //isGet 是否获取数据
    void updateTab(bool isGet = false)
    {
        // Tab 3 counts equipment. Other tabs switch bagitems to key tab + 1, and if that key is
        // missing bagitems keeps the previous list.
        if (tab == 3)
        {
            UpdateItem(tab_equipment_item == null ? 0 : tab_equipment_item.Count, isGet);
        }
        else
        {
            if (tab_item.ContainsKey(tab + 1))
            {
                bagitems = tab_item[tab + 1];
            }
            UpdateItem(bagitems == null ? 0 : bagitems.Count, isGet);
        }
    }
    void UpdateItem(int itemnum, bool isGet = false)
    {
        // Cell count: up to 12 items give a fixed 24 cells. Otherwise the rows are rounded up to
        // whole rows and three empty rows are added. Example: 13 items give 4 * (3 + 4) = 28
        // cells, and 16 items give 4 * (4 + 3) = 28 cells as well.
        if (itemnum <= Cells_Num * 3)
        {
            ItemList.numItems = Cells_Num * 6;
        }
        else if (itemnum % Cells_Num != 0)
        {
            ItemList.numItems = Cells_Num * (itemnum / Cells_Num + 4);
        }
        else
        {
            ItemList.numItems = Cells_Num * (itemnum / Cells_Num + 3);
        }

        // When isGet is false and the previous selection is still below the item count, that
        // selection is kept. Otherwise the first cell is selected if any items exist. Each path
        // fills the detail view and passes the cell to ClickButton.
        if (curSelect != -1 && curSelect < itemnum && !isGet)
        {
            SelectItemRender(curSelect);
            UIUtility.Instance.ClickButton((BagItem)ItemList.GetChildAt(ItemList.ItemIndexToChildIndex(curSelect)));
        }
        else if (itemnum != 0)
        {
            SelectItemRender(0);
            UIUtility.Instance.ClickButton((BagItem)ItemList.GetChildAt(ItemList.ItemIndexToChildIndex(0)));
        }
    }

    void ItemListRender(int index, GObject obj)
    {
        BagItem item = (BagItem)obj;
        if (tab == 3)
        {
            // Cells beyond the data count are drawn with SetNull, which fills the padding rows
            // that UpdateItem adds.
            if (tab_equipment_item != null && index < tab_equipment_item.Count)
            {
                item.SetItem(index, tab_equipment_item[index], SelectItemRender);
            }
            else
            {
                item.SetNull();
            }
        }
        else
        {
            if (bagitems != null && index < bagitems.Count)
            {
                item.SetItem(index, bagitems[index].Numbers, bagitems[index].PropID, SelectItemRender);
            }
            else
            {
                item.SetNull();
            }
        }

    }
    //切换tab清空动态item
    public void clickTab(int tabIndex,bool isGet=true)
    {
        tab = tabIndex;
        // The scroll resets to the top before the rebuild. It then scrolls so the selection sits
        // near the top: selections below 4 go to 0, and others go to curSelect - 4, capped at the
        // last cell.
        ItemList.scrollPane.percY = 0;
        updateTab(isGet);
        ItemList.ScrollToView(curSelect < 4 ? 0 : Mathf.Min(curSelect - 4, ItemList.numItems - 1));

        // pinzhi shows only on tab 2 and itemtips on every other tab. ItemInfo shows off tab 3 and
        // equipment_info on tab 3, and each is hidden when its own data list is empty.
        pinzhi.visible = tab == 2;
        itemtips.visible = !(tab == 2);
        ItemInfo.visible = !(tab == 3);
        equipment_info.visible =tab == 3;
        if (bagitems == null || bagitems.Count == 0)
        {
            ItemInfo.visible = false;
        }
        if (tab_equipment_item == null || tab_equipment_item.Count == 0)
        {
            equipment_info.visible = false;
        }
    }

    //选中物品，更改右侧展示 
    void SelectItemRender(int selelctIndex)
    {
        if (tab == 3)//装备
        {
            // An empty equipment list returns before curSelect is updated, so the previous index
            // is kept.
            if (tab_equipment_item == null || tab_equipment_item.Count == 0) return;
            equipment = tab_equipment_item[selelctIndex];

            // Five star cells are always drawn, and star2Render lights them by Levels.
            star2.numItems = 5;

            ItemName2.text = UIUtility.Instance.SetEquipNameColor(equipment.EquipmentGrade, equipment.EquipmentName);
            goods2.icon = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<EquipmentListTable>(equipment.EquipmentId).EPIcon);
            // Grade 0 uses the plain cell frame, and every other grade uses pz_box followed by the
            // grade number.
            if (equipment.EquipmentGrade == 0)
            {
                box2.url = "ui://BagPackage/bb_gezi2";
            }
            else
            {
                box2.url = string.Format("ui://BagPackage/pz_box{0}", equipment.EquipmentGrade);
            }
            // Quality strings are looked up at 269 plus the grade, so grade 0 uses string 269.
            quality2.text = LoadTables.GetInstance(). GetValue<Game_StringTable>(269+equipment.EquipmentGrade).msg;
            if(equipment.Exclusive!=0)
            {
                icon_zs.visible = true;
                icon_zs.GetChild("icon").asLoader.url = string.Format("ui://equipmentPackage/icon_zs_w{0}",equipment.Exclusive);
            }
            else
            {
                icon_zs.visible = false;
            }

            string[] attrName = equipment.ViceAttributeName.Split(',');
            string[] attrValue = equipment.ViceAttributeNumber.Split(',');
            int index=0;
            // If several names match the main attribute, the last match wins. If none match, index
            // stays 0 and the order is unchanged.
            for (int i = 0; i < attrName.Length; i++)
            {
                if(attrName[i] ==equipment.MainAttributeName)
                {
                    index = i;
                }
            }
            string temp = attrName[index];
            // Moves the main attribute to the front: Array.Copy shifts entries 0 to index - 1 one
            // place right, and then the saved entry goes into slot 0. Example: names A, B, C with
            // main C (index 2) become C, A, B. The values are reordered the same way so each pair
            // stays aligned.
            System.Array.Copy(attrName,0,attrName,1,index);
            attrName[0] = temp;
           
            temp = attrValue[index];
            System.Array.Copy(attrValue, 0, attrValue, 1, index);
            attrValue[0] = temp;

            for (int i = 0; i < attrName.Length; i++)
            {
                shuxingNameTxt[i].visible = true;
                shuxingValueTxt[i].visible = true;
                shuxingNameTxt[i].text = UIUtility.Instance.GetPropertyName(attrName[i]);
                shuxingValueTxt[i].text = UIUtility.Instance.GetPropertyValue(attrName[i],int.Parse(attrValue[i]));
            }
            // Slots beyond the attribute count are hidden so that no values from a previous
            // selection stay on screen.
            for (int i = attrName.Length; i < shuxingNameTxt.Count; i++)
            {
                shuxingNameTxt[i].visible = false;
                shuxingValueTxt[i].visible = false;
            }
            // The socket strings are rebuilt before the gem request, so gemRender finds them when
            // OnGetResult sets numItems.
            gemjiuyi.Clear();
            gemjiuyi.Add(equipment.Soket1.Split('|'));
            gemjiuyi.Add(equipment.Soket2.Split('|'));
            gemjiuyi.Add(equipment.Soket3.Split('|'));
            HttpHelper.Instance.requestEquipmentDetail<List<EquipmentGemData>>("InterfaceQpApi/Equipment/EquipmentNoteList.aspx",OnGetResult, MainUI.LoginMsg.dwUserID.ToString(), equipment.UserEid.ToString());
        }
        else
        {
            if (bagitems == null || bagitems.Count == 0) return;
            prop = LoadTables.GetInstance().GetValue<PropTable>(bagitems[selelctIndex].PropID);

            ItemName.text = UIUtility.Instance.SetEquipNameColor(prop.Quality, prop.PropName);
            ItemUseLimit.text = bagitems[selelctIndex].ExpireTime;
            ItemDesc.text = prop.Description;
            goods_num.text = bagitems[selelctIndex].Numbers.ToString();
            goods.icon = string.Format("ui://HuluUi/{0}", prop.Pic);
            if (prop.Quality == 0)
            {
                box.url = "ui://BagPackage/bb_gezi2";
            }
            else
            {
                box.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
            }
            // use is grayed when IsUsing is false and sell when CanRecycle is false; Use and Sell
            // check these flags before acting.
            use.grayed = !bagitems[selelctIndex].IsUsing;
            quality.text = LoadTables.GetInstance().GetValue<Game_StringTable>(269 + prop.Quality).msg;
            sell.grayed = !bagitems[selelctIndex].CanRecycle;
            // Only tab 2 requests extra details; OnGetResult1 fills the stars and percentages from
            // the reply.
            if (tab==2)
            {
                HttpHelper.Instance.requestGetEquipDatail<EquipDetailsData>("InterfaceQpApi/battery/FairyInfo.aspx", OnGetResult1, true, MainUI.LoginMsg.dwUserID.ToString(), bagitems[selelctIndex].UserPropID.ToString());
            }
            
        }

        // Set only after a successful fill, so the early returns above leave the previous
        // selection in place.
        curSelect = selelctIndex;
        
    }

    void OnGetResult1(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            equip = (EquipDetailsData)convert.data;
             star.numItems = 5;
            // A star level of 5 shows a fixed string; any other level has Levels formatted into
            // string 39.
            lv.text = equip.StarLevel == 5 ? LoadTables.GetInstance().GetValue<Game_StringTable>(293).msg : string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(39).msg, equip.Levels);

            // The four percentages reset to 0 first, so a stat missing from the reply doesn't keep
            // the previous item's value.
            baoji.text = "0";
            zhongji.text = "0";
            zhimin.text = "0";
            huixin.text = "0";
            for (int i = 0; i < equip.Attr.ThisAttr.Count; ++i)
            {
                switch (equip.Attr.ThisAttr[i].EKey)
                {
                    case "Crit":
                        // ENumber is divided by 100 and rounded to two decimals before % is
                        // appended, so 1234 shows 12.34%.
                        baoji.text = System.Math.Round(equip.Attr.ThisAttr[i].ENumber / 100f, 2) + "%";
                        break;
                    case "Blow":
                        zhongji.text = System.Math.Round(equip.Attr.ThisAttr[i].ENumber / 100f, 2) + "%";
                        break;
                    default:
                        break;
                }
            }
            for (int i = 0; i < equip.Attr.AdditionalAttr.Count; ++i)
            {
                switch (equip.Attr.AdditionalAttr[i].EKey)
                {
                    case "Deadly":
                        huixin.text = System.Math.Round(equip.Attr.AdditionalAttr[i].ENumber / 100f, 2)  + "%";
                        break;
                    case "Knowing":
                        zhimin.text = System.Math.Round(equip.Attr.AdditionalAttr[i].ENumber / 100f, 2) + "%";
                        break;
                    default:
                        break;
                }
            }
        }
    }

    void StarRender(int selectedIndex, GObject obj)
    {
        // Uses equip from the last OnGetResult1, lighting star i while i is below StarLevel.
        obj.asCom.GetChild("big_star").visible = selectedIndex < equip.StarLevel;
    }

    void Use()
    {
        if (!use.grayed)
        {
            // With more than one copy, UsePropPanel opens with the count and prop id. A single
            // copy is opened directly by a request with a count of "1".
            if (bagitems[curSelect].Numbers > 1)
            {
                UIManager.Instance.ShowUIForms("UsePropPanel", bagitems[curSelect].Numbers, bagitems[curSelect].PropID);
            }
            else
            {
                HttpHelper.Instance.requestUseBagItem<List<Gift>>("InterfaceQpApi/User/UserOpenTreasureBox.aspx", OnGetUnLockResult, MainUI.LoginMsg.dwUserID.ToString(), bagitems[curSelect].PropID.ToString(), "1");
            }
        }
    }

    private void OnGetUnLockResult(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            // On success the bag is refreshed and the returned gifts are shown in the reward
            // panel.
            Bag.Instance.RefreshBag();
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", (List<Gift>)convert.data);
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void Sell()
    {
        if (!sell.grayed)
        {
            // Opens the sell form as a prop sale, passing the prop id, the held count and the bag
            // entry id.
            UIManager.Instance.ShowUIForms("SellPanel", SellType.Prop, bagitems[curSelect].PropID, bagitems[curSelect].Numbers, bagitems[curSelect].UserPropID);
        }
    }

    void SellEquipment()
    {
        if(!bt_sell.grayed)
        {
            // An equipment sale always passes a count of 1, followed by the equipment's instance
            // id and grade.
            UIManager.Instance.ShowUIForms("SellPanel", SellType.Equipment, equipment.EquipmentId, 1, equipment.UserEid, equipment.EquipmentGrade);
        }
    }
    
    void Click_FJ()
    {
        // The tier comes from the prop id modulo 930000, so 930010 gives 10 and then tier 3; prop
        // is the last prop selected outside the equipment tab.
        UIManager.Instance.ShowUIForms("HLTrain", null, HLTrainModule.Equip,TransformButtonTier(prop.PropID % 930000));
    }
    
}
