/*
 * Drives the equipment upgrade screen: three tabs each load an equipment list, picking an item
 * requests its upgraded form and costs, and the upgrade button submits the change. A tab click
 * calls EquipmentList, whose response fills the virtual grid and then passes the remembered item's
 * icon to UIUtility.ClickButton; each icon is given SelectItem as its callback. SelectItem stores
 * the current item in selef and the server's upgraded item in oth, keeps the non-gold materials in
 * materiallist and the gold cost in money. QiangHua reads those values, so it only acts after a
 * SelectItem response has filled them.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EquipmentStrengthen : GComponent
{
    //==============组件部分=========================
    GList equipment_List;
    /// <summary>
    /// Three tab buttons; each reads its title from the string table and reloads the equipment list
    /// for its tab.
    /// </summary>
    GList switch_List;
    GList material_List;

    GButton bt_qianghua;
    GTextField consume_Num;

    EquipmentStrengthenItem equipment1;
    EquipmentStrengthenItem equipment2;

    /// <summary>
    /// Difference labels and arrow icons for up to three attribute rows; row 0 shows the main
    /// attribute after reordering.
    /// </summary>
    List<GTextField> tips;
    List<GLoader> arrows;

    GGraph effect;

    /// <summary>
    /// 1-based tab index; it is sent as the list request's type value and read as selectIndex - 1
    /// in Refresh.
    /// </summary>
    int selectIndex = 1;

    /// <summary>
    /// SelectItem sets index 1 for an item at grade 4 level 5 and index 0 for any other item.
    /// </summary>
    Controller jb;

    /// <summary>
    /// Grid index to reselect after a list reload; zeroed on a tab change and replaced by the index
    /// whose UserEid matches selef.
    /// </summary>
    int clickNumber;

    //强化数据
    EquipmentInfo selef;
    /// <summary>
    /// selef is the selected item and oth the server's upgraded version of it; both feed the
    /// comparison rows and the upgrade request.
    /// </summary>
    EquipmentInfo oth;

    List<EquipmentInfo> equipmentStrengthenList;

    List<MaterialData> materiallist;

    /// <summary>
    /// Gold cost, taken from the material entry whose MaterialId is 1; zero if a response has no
    /// such entry.
    /// </summary>
    long money;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        tips = new List<GTextField>();
        arrows = new List<GLoader>();
        switch_List = GetChild("switch1").asList;
        equipment_List = GetChild("equipment_list").asList;
        material_List = GetChild("material_list2").asList;
        bt_qianghua = GetChild("bt_qianghua").asButton;
        consume_Num = GetChild("consume_Num2").asTextField;
        equipment1 = (EquipmentStrengthenItem)GetChild("equipment1");
        equipment2 = (EquipmentStrengthenItem)GetChild("equipment2");
        tips.Add(GetChild("gong1_changeNum").asTextField);
        tips.Add(GetChild("gong2_changeNum1").asTextField);
        tips.Add(GetChild("gong2_changeNum2").asTextField);
        arrows.Add(GetChild("icon_updonw1").asLoader);
        arrows.Add(GetChild("icon_updonw2").asLoader);
        arrows.Add(GetChild("icon_updonw3").asLoader);
        effect = GetChild("qianghua_Effect").asGraph;
        jb = GetController("jibie");

        GetChild("help").visible = true;
        GetChild("help").onClick.Set(help);

        equipment_List.itemRenderer = RenderListItem;
        equipment_List.SetVirtual();
        
        switch_List.itemRenderer = RenderListItem2;
        switch_List.numItems = 3;

        material_List.itemRenderer = RenderListItem3;
        bt_qianghua.onClick.Set(QiangHua);

    }

    /// <summary>
    /// Resets the reselect index to the first grid item and empties the material grid before
    /// activating tab a, which is 1-based.
    /// </summary>
    public void Show(int a = 1)
    {
        selectIndex = a;
        clickNumber = 0;
        material_List.numItems = 0;
        Refresh();
    }

    public void Refresh()
    {
        // Passes the tab button at selectIndex - 1 to UIUtility.ClickButton; with selectIndex 3
        // that is child 2.
        UIUtility.Instance.ClickButton(switch_List.GetChildAt(selectIndex - 1).asButton);
    }

    /// <summary>
    /// The grid is padded beyond the data, so indexes past the list, or any index before data
    /// arrives, render as empty icons through SetNull.
    /// </summary>
    private void RenderListItem(int index, GObject obj)
    {
        EquipmentIcon item = (EquipmentIcon)obj;
        if (equipmentStrengthenList != null && index < equipmentStrengthenList.Count)
        {
            item.SetData(index, equipmentStrengthenList[index], SelectItem);
        }
        else
        {
            item.SetNull();
        }
    }

    /// <summary>
    /// 选择装备
    /// </summary>
    /// <param name="index"></param>
    private void SelectItem(int index)
    {
        // Remembering the index lets EquipmentList scroll back to this item after a reload.
        clickNumber = index;
        selef = equipmentStrengthenList[index];
        equipment1.SetData(selef);
        // At grade 4 level 5 the page switches to controller index 1 and no preview is requested,
        // so equipment2, the materials and the cost keep what they showed before.
        if(selef.EquipmentGrade==4 && selef.Levels == 5)
        {
            jb.selectedIndex = 1;
            return;
        }

        jb.selectedIndex = 0;

        // The request sends selef's EquipmentId; the response carries the upgraded item and the
        // materials it costs.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<EquipmentStrengthenInfo>("InterfaceQpApi/Equipment/EquipmentstrengthenList.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                oth = ((EquipmentStrengthenInfo)info.data).EquipmentInfo;
                equipment2.SetData(oth);

                materiallist = ((EquipmentStrengthenInfo)info.data).MaterialList;
                money = 0;

                if(materiallist != null)
                {
                    // RemoveAll both filters and records: the gold entry's TargetNum goes to money
                    // and the entry is dropped, leaving only the other materials for the grid.
                    materiallist.RemoveAll((MaterialData a) =>
                    {
                        if(a.MaterialId == 1)
                        {
                            money = a.TargetNum;
                            return true;
                        }
                        return false;
                    });

                    material_List.numItems = materiallist.Count;
                }
                else
                {
                    material_List.numItems = 0;
                }

                // The cost is wrapped in red markup when the player's gold is below it; with 500
                // gold and money 800 the label reads [color=#ff0000]800[/color].
                string col = MainUI.LoginMsg.lGameGold >= money ? "{0}" : "[color=#ff0000]{0}[/color]";
                consume_Num.text = string.Format(col, money);


                if (selef != null && oth != null)
                {
                    // Names and numbers are comma-separated lists matched by position.
                    string[] selefVices = selef.ViceAttributeName.Split(',');
                    string[] selefNumbers = selef.ViceAttributeNumber.Split(',');

                    string[] othVices = oth.ViceAttributeName.Split(',');
                    string[] othNumbers = oth.ViceAttributeNumber.Split(',');

                    int x = 0;

                    // If the main attribute name appears more than once the last match wins; if it
                    // is absent x stays 0 and the order is unchanged.
                    for (int i = 0; i < selefVices.Length; i++)
                    {
                        if (selefVices[i] == selef.MainAttributeName)
                        {
                            x = i;
                        }
                    }

                    // Moves entry x to the front and shifts entries 0 to x-1 right by one, with
                    // Array.Copy handling the overlap. With names A,B,C and main C (x = 2) the
                    // order becomes C,A,B, so row 0 shows the main attribute.
                    string strs = selefNumbers[x];
                    Array.Copy(selefNumbers, 0, selefNumbers, 1, x);
                    selefNumbers[0] = strs;
                    string nameStr = selefVices[x];
                    Array.Copy(selefVices, 0, selefVices, 1, x);
                    selefVices[0] = nameStr;

                    // x keeps selef's position unless a name in oth matches oth.MainAttributeName.
                    for (int i = 0; i < othVices.Length; i++)
                    {
                        if (othVices[i] == oth.MainAttributeName)
                        {
                            x = i;
                        }
                    }

                    strs = othNumbers[x];
                    Array.Copy(othNumbers, 0, othNumbers, 1, x);
                    othNumbers[0] = strs;

                    // Each of the upgraded item's attributes gets one row, drawn with an up arrow.
                    for (int i = 0; i < othVices.Length; i++)
                    {
                        arrows[i].visible = true;
                        tips[i].visible = true;
                        arrows[i].url = "ui://equipmentPackage/icon_up";
                        long value2 = 0;
                        // When the upgraded item has more attributes than the current one, the
                        // missing current value counts as 0, so a new attribute worth 40 shows a
                        // value of 40.
                        if (i < selefNumbers.Length)
                        {
                            value2 = long.Parse(selefNumbers[i]);
                        }
                        // The row shows upgraded minus current, using selef's name. Names are
                        // reordered the same way as the numbers.
                        tips[i].text = UIUtility.Instance.GetPropertyValue(selefVices[i], int.Parse(othNumbers[i]) - (int)value2);
                    }
                    // Rows past the upgraded item's attribute count are hidden; tips and arrows
                    // each hold three rows.
                    for (int i = othVices.Length; i < arrows.Count; i++)
                    {
                        arrows[i].visible = false;
                        tips[i].visible = false;
                    }
                    // The button is enabled only when both items are known, and QiangHua ignores
                    // clicks while it is grayed.
                    bt_qianghua.grayed = false;
                }
                else
                {
                    for (int i = 0; i < arrows.Count; i++)
                    {
                        arrows[i].visible = false;
                        tips[i].visible = false;
                    }

                    bt_qianghua.grayed = true;
                }
            }
            else
            {
                // On failure the message is only logged and the panels keep their previous
                // content.
                Debug.Log(info.msg);
            }

        }, new List<string> { "equipmentid" }, new List<object> { selef.EquipmentId });
    }

    private void RenderListItem2(int index, GObject obj)
    {
        int x = index;

        // Tab titles come from consecutive string-table entries starting at 324: tab 0 reads 324
        // and tab 2 reads 326.
        obj.asCom.GetChild("title").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + x).msg;
        obj.asCom.GetChild("title2").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + x).msg;
        
        // x is copied so that each handler keeps its own tab. A click stores the 1-based tab,
        // resets the reselect index to the first item and reloads the list.
        obj.onClick.Add(() =>
        {
            selectIndex = x + 1;
            clickNumber = 0;
            EquipmentList();
        });
    }

    private void RenderListItem3(int index, GObject obj)
    {
        EquipmentMaterialItem item = (EquipmentMaterialItem)obj;
        // materiallist is the filtered list from the last SelectItem response, and numItems was
        // set from its Count, so index stays in range.
        item.SetData(materiallist[index]);
    }

    void EquipmentList()
    {
        // Sends selectIndex as type, together with fixed combineType, pi and ps values.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<EquipmentInfo>>("InterfaceQpApi/Equipment/EquipmentList.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                equipmentStrengthenList = (List<EquipmentInfo>)info.data;

                if (equipmentStrengthenList != null)
                {
                    // The grid size rounds the count up to a multiple of 5 and adds 15 empty
                    // cells: 10 items give 25 cells, 12 items give (2 + 1) * 5 + 15 = 30, and 0
                    // items give 15.
                    equipment_List.numItems = equipmentStrengthenList.Count % 5 == 0 ? equipmentStrengthenList.Count + 15 : (equipmentStrengthenList.Count / 5 + 1) * 5 + 15;
                    // The previous selection is found again by UserEid; if nothing matches,
                    // clickNumber keeps its earlier value, which is 0 after a tab click.
                    if(selef != null)
                    {
                        for (int i = 0; i < equipmentStrengthenList.Count; i++)
                        {
                            if (selef.UserEid == equipmentStrengthenList[i].UserEid)
                            {
                                clickNumber = i;
                            }
                        }
                    }

                    // Scrolls so that the selected item sits up to five items below the top, then
                    // passes its icon to ClickButton. ItemIndexToChildIndex is needed because the
                    // virtual grid maps item indexes onto a smaller set of children.
                    equipment_List.ScrollToView(clickNumber < 5 ? 0 : clickNumber - 5);
                    UIUtility.Instance.ClickButton(((EquipmentIcon)equipment_List.GetChildAt(equipment_List.ItemIndexToChildIndex(clickNumber))));
                }
                else
                {
                    // A null list resets the page to 15 blank cells, no cost, empty cards, hidden
                    // rows and a grayed button.
                    equipment_List.numItems = 15;
                    material_List.numItems = 0;
                    consume_Num.text = "0";
                    equipment1.SetData(null);
                    equipment2.SetData(null);
                    for (int i = 0; i < arrows.Count; i++)
                    {
                        arrows[i].visible = false;
                        tips[i].visible = false;
                    }
                    bt_qianghua.grayed = true;
                }
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(info.msg);
            }

        }, new List<string> { "type", "combineType", "pi", "ps" }, new List<object> { selectIndex, 2, 1, 200 });
    }

    /// <summary>
    /// 强化按钮点击
    /// </summary>
    private void QiangHua()
    {
        // Clicks are ignored while the button is grayed, which SelectItem and EquipmentList set
        // when an item or its upgrade is missing.
        if (bt_qianghua.grayed)
        {
            return;
        }

        // The first material short of its target opens the get-way panel for that material instead
        // of upgrading. This reads materiallist and skips the check when no list was returned.
        for (int i = 0; materiallist != null && i < materiallist.Count; i++)
        {
            if(materiallist[i].MaterialNum < materiallist[i].TargetNum)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(materiallist[i].MaterialId).GetChannel, materiallist[i].MaterialId, 340, LoadTables.GetInstance().GetValue<PropTable>(materiallist[i].MaterialId).PropName);
                return;
            }
        }

        // Gold is checked after the materials, so a missing material is reported first; a gold
        // shortfall opens the get-way panel for item 1.
        if (MainUI.LoginMsg.lGameGold < money)
        {
            //跳转到钱不够的界面
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel, 1, 234, string.Empty);
            return;
        }


        // Sends the user id, the selected item's UserEid, the current and upgraded EquipmentId,
        // and a fixed "2".
        Singleton<HttpHelper>.Instance.requestGreateEquipment<string>("InterfaceQpApi/Equipment/EquipmentProduction.aspx", (HttpConvert info) =>
        {
            // On success the list is reloaded, which finds the same item by UserEid and passes its
            // icon to ClickButton.
            if (info.code == 0)
            {
                //刷新
                EquipmentList();

                AudioManager.Instance.PlayEffect("Upgrade", false);

                EquipmentPanel.Instance.RefreshOfEquipmentStrengthen();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(info.msg);
            }
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), selef.UserEid.ToString(), selef.EquipmentId.ToString(), oth.EquipmentId.ToString(), "2" });
    }

    private static void help()
    {
        // Opens the help form under the same name that the help form uses to close and unregister
        // itself.
        UIManager.Instance.ShowUIForms("EquipmentStrengthenHelp");
    }
}
