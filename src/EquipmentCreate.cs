/*
 * Drives the equipment forging panel. Clicking one of three category tabs requests that category's
 * equipment list. The callback fills a virtual list and simulates a click on the item at nowIndex,
 * which loads the detail panel and requests that item's forging materials. The material callback
 * takes the gold cost out of the material list. The forge button checks materials and gold, then
 * sends the production request; on success it reloads the list and copies the detail visuals into
 * the success view. The methods share choose, nowIndex, equipInfo1, MaterialNeed and gold, and
 * Show must run before a forge succeeds because it binds the success-view loaders.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentCreate : GComponent
{
    private GList switchList;
    private GList equipmentList;
    private GList materialList;
    private GButton createBtn;
    private GTextField consumeNum;
    private GTextField quality;
    private GTextField qualityName;
    private GTextField name;
    private GLoader icon;
    private GLoader box;
    private List<GTextField> property;
    private List<GTextField> propertyValue;
    private GGraph effect;
    private GList zhuList;
    /// <summary>
    /// One-based category sent as "type" in the list request; the matching tab button is at child
    /// index choose - 1.
    /// </summary>
    private int choose = 1;
    /// <summary>
    /// Results of splitting Soket1, Soket2 and Soket3 on '|'; ZhuRenderer reads fields 1 and 4 of
    /// each, so each string needs at least five fields.
    /// </summary>
    private string[] spotMsg;
    private string[] icon1;
    private string[] icon2;
    private GLoader boxSucess;
    private GLoader iconSucess;
    private GTextField nameSucess;
    private GLoader icon_zhuanshu;
    private GLoader icon_word;
    /// <summary>
    /// Data index of the selected equipment, kept across list reloads so that the same entry is
    /// selected again after forging.
    /// </summary>
    private int nowIndex;
    private EquipmentInfo equipInfo1;
    private List<EquipmentInfo> equipmentInfoList;
    private List<MaterialData> MaterialNeed;
    /// <summary>
    /// Gold cost of the current forge, taken from the material entry with id 1; zero when no such
    /// entry exists.
    /// </summary>
    private long gold;

    /// <summary>
    /// Binds the named children once. The property and propertyValue lists each hold three slots,
    /// and slot 0 always shows the main attribute.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        property = new List<GTextField>();
        propertyValue = new List<GTextField>();
        switchList = GetChild("switch").asList;
        equipmentList = GetChild("equipment_list1").asList;
        materialList = GetChild("material_list1").asList;
        createBtn = GetChild("bt_duanzao").asButton;
        consumeNum = GetChild("consume_Num1").asTextField;
        GComponent equipPanel = GetChild("equipment").asCom;
        quality = equipPanel.GetChild("quality").asTextField;
        name = equipPanel.GetChild("name").asTextField;
        icon = equipPanel.GetChild("icon").asLoader;
        box = equipPanel.GetChild("box").asLoader;
        property.Add(equipPanel.GetChild("gong1_tip").asTextField);
        property.Add(equipPanel.GetChild("gong2_tip1").asTextField);
        property.Add(equipPanel.GetChild("gong2_tip2").asTextField);
        propertyValue.Add(equipPanel.GetChild("gong1_num").asTextField);
        propertyValue.Add(equipPanel.GetChild("gong2_num1").asTextField);
        propertyValue.Add(equipPanel.GetChild("gong2_num2").asTextField);
        icon_word = GetChild("icon_hulu").asLoader;
        icon_zhuanshu = GetChild("icon_word").asLoader;
        effect = GetChild("duanzao_Effect").asGraph;
        GetChild("help").visible = true;
        GetChild("help").onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("EquipmentCreateHelp");
        });
        zhuList = equipPanel.GetChild("zhulin").asList;
        zhuList.itemRenderer = ZhuRenderer;
        equipmentList.itemRenderer = equipmentListRenderer;
        // Virtual mode reuses item objects, so the renderer runs again for each visible item and
        // item indexes differ from child indexes.
        equipmentList.SetVirtual();
        switchList.itemRenderer = switchListRenderer;
        // Setting the count renders the three category tabs once through switchListRenderer.
        switchList.numItems = 3;
        materialList.itemRenderer = materialListRenderer;
        createBtn.onClick.Set(createEquipment);
    }

    /// <summary>
    /// Binds the success-view loaders from EquipmentPanel, stores the requested category, resets
    /// the selection to the first item and then loads the list.
    /// </summary>
    public void Show(int type = 1)
    {
        boxSucess = EquipmentPanel.Instance.createSucess.GetChild("box").asLoader;
        iconSucess = EquipmentPanel.Instance.createSucess.GetChild("icon").asLoader;
        nameSucess = EquipmentPanel.Instance.createSucess.GetChild("name").asTextField;
        choose = type;
        nowIndex = 0;
        Refresh();
    }

    public void Refresh()
    {
        // Simulates a click on the current category tab, which runs that tab's handler and so
        // requests the list; for example, choose 2 clicks child 1.
        UIUtility.Instance.ClickButton(switchList.GetChildAt(choose - 1).asButton);
    }

    void equipmentListRenderer(int index, GObject item)
    {
        EquipmentCreateItem objItem = (EquipmentCreateItem)item;
        objItem.SetData(index, equipmentInfoList[index], (index1, equipInfo) =>
        {
            nowIndex = index1;
            equipInfo1Request(index1, equipInfo);
        });
    }

    void switchListRenderer(int index, GObject item)
    {
        // Tab titles come from string-table ids 324 to 326, one per tab index.
        item.asCom.GetChild("title").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + index).msg;
        item.asCom.GetChild("title2").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + index).msg;
        item.onClick.Add(()=>
        {
            // Stores the tab as a one-based category and restarts at the first item before
            // requesting the list.
            choose = index + 1;
            nowIndex = 0; 
            equipmentListRequest();
        }); 
    }

    private void equipmentListRequest()
    {
        // Asks for category choose with combineType 1, pi 1 and ps 200; equipmentListOnCallBack
        // receives the result.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<EquipmentInfo>>("InterfaceQpApi/Equipment/EquipmentList.aspx",
            equipmentListOnCallBack, new List<string>() { "type", "combineType", "pi", "ps" }, new List<object>() { choose, 1, 1, 200 }); //装备列表
    }

    private void equipmentListOnCallBack(HttpConvert resultParam)
    {
        if (resultParam.code == 0)
        {
            equipmentInfoList = (List<EquipmentInfo>)resultParam.data; 
            if (equipmentInfoList != null)
            {
                equipmentList.numItems =  equipmentInfoList.Count;
                if (equipmentInfoList.Count > 0)
                {
                    // Clamps a selection that is now past the end; for example, nowIndex 5 with 5
                    // items becomes 4.
                    if (nowIndex >= equipmentInfoList.Count)
                        nowIndex = equipmentInfoList.Count - 1;
                    // Scrolling first makes sure the virtual list has an object for nowIndex
                    // before it is looked up by child index and clicked.
                    equipmentList.ScrollToView(nowIndex);
                    UIUtility.Instance.ClickButton((EquipmentCreateItem)equipmentList.GetChildAt(equipmentList.ItemIndexToChildIndex(nowIndex)));
                }
            }
            else
                equipmentList.numItems = 0;
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(resultParam.msg);
        }
    }

    /// <summary>
    /// Stores the selection and starts the material request, then fills the detail panel at once
    /// without waiting for the response.
    /// </summary>
    void equipInfo1Request(int idx, EquipmentInfo equipInfo)
    {
        nowIndex = idx;
        equipInfo1 = equipInfo;
        Singleton<HttpHelper>.Instance.CommonRequestAsync<MaterialInfo>("InterfaceQpApi/Equipment/EquipmentForgingList.aspx",
            materialListOnCallBack, new List<string> { "equipmentid" }, new List<object>() { equipInfo.EquipmentId }); //装备铸造素材
        name.text = UIUtility.Instance.SetEquipNameColor(equipInfo.EquipmentGrade, equipInfo.EquipmentName);
        icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<EquipmentListTable>(equipInfo.EquipmentId).EPIcon);
        // Grade 0 falls back to the grade 1 frame.
        box.url = string.Format("ui://BagPackage/pz_box{0}", equipInfo.EquipmentGrade==0?1: equipInfo.EquipmentGrade);
        // The quality label uses string-table id 269 plus the grade.
        quality.text = UIUtility.Instance.SetEquipNameColor(equipInfo.EquipmentGrade, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + equipInfo.EquipmentGrade).msg);
        if (equipInfo.Exclusive != 0)
        {
            icon_zhuanshu.visible = true;
            icon_word.visible = true;
            icon_zhuanshu.url = string.Format("ui://equipmentPackage/icon_zs_w{0}", equipInfo.Exclusive);
            icon_word.url = string.Format("ui://HLTrainPackage/{0}",
                LoadTables.GetInstance().GetValue<CannonResTable>(equipInfo.Exclusive).cannonFightMod);
        }
        else
        {
            icon_zhuanshu.visible = false;
            icon_word.visible = false;
        }
        // The splits must run before numItems is set, because setting it calls ZhuRenderer, which
        // reads these arrays.
        spotMsg = equipInfo1.Soket1.Split('|');
        icon1 = equipInfo1.Soket2.Split('|');
        icon2 = equipInfo1.Soket3.Split('|');
        zhuList.asList.numItems = 3;
        string[] propertyList = equipInfo.ViceAttributeName.Split(',');
        string[] proppertyValue = equipInfo.ViceAttributeNumber.Split(',');
        int i = 0;
        // Finds the last attribute whose name equals the main attribute; if none matches, i stays
        // 0 and the order is left unchanged.
        for (int j = 0; j < propertyList.Length; j++)
        {
            if (propertyList[j] == equipInfo.MainAttributeName)
            {
                i = j;
            }
        }
        string temp = propertyList[i];
        // Moves the main attribute to the front while keeping the others in order. For example,
        // ["a","b","c"] with main "c" gives i = 2; the overlapping copy yields ["a","a","b"], and
        // setting slot 0 gives ["c","a","b"].
        Array.Copy(propertyList, 0, propertyList, 1, i);
        propertyList[0] = temp;
        temp = proppertyValue[i];
        Array.Copy(proppertyValue, 0, proppertyValue, 1, i);
        proppertyValue[0] = temp;
        // There are only three label slots, so the equipment must have at most three attributes;
        // each value has to parse as an int.
        for (int index = 0; index < propertyList.Length; index++)
        {
            property[index].visible = true;
            propertyValue[index].visible = true;
            property[index].text = UIUtility.Instance.GetPropertyName(propertyList[index]);
            propertyValue[index].text = UIUtility.Instance.GetPropertyValue(propertyList[index], int.Parse(proppertyValue[index]));
        }
        // Hides the slots left over when there are fewer than three attributes.
        for (int index = propertyList.Length; index < property.Count; index++)
        {
            property[index].visible = false;
            propertyValue[index].visible = false;
        }
    }

    void materialListOnCallBack(HttpConvert resultParam)
    {
        if (resultParam.code == 0)
        {
            MaterialNeed = ((MaterialInfo)resultParam.data).MaterialList;
            // Material id 1 is gold: its target becomes the gold cost and it is dropped from the
            // shown list. If no entry has id 1, the gold cost is zero.
            gold = 0;
            MaterialNeed.RemoveAll(m =>
            {
                if (m.MaterialId == 1)
                {
                    gold = m.TargetNum;
                    return true;
                }
                return false;
            });
            // Renders only the non-gold materials.
            materialList.numItems = MaterialNeed.Count;
            // Shows the cost in red when the player's gold is below it.
            consumeNum.text = string.Format(MainUI.LoginMsg.lGameGold >= gold ? "{0}" : "[color=#ff0000]{0}[/color]", gold);
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(resultParam.msg);
        }
    }

    /// <summary>
    /// Item index maps straight to MaterialNeed, which is already filtered of gold.
    /// </summary>
    void materialListRenderer(int index, GObject item)
    {
        EquipmentMaterialItem objItem = (EquipmentMaterialItem)item;
        objItem.SetData(MaterialNeed[index]);
    }

    /// <summary>
    /// Requires a prior selection, because it reads MaterialNeed and equipInfo1. The first material
    /// held below its target opens the get-way panel for that prop and stops, so gold is checked
    /// only once every material is sufficient.
    /// </summary>
    void createEquipment()
    {
        for (int index = 0; index < MaterialNeed.Count; index++)
        {
            if (MaterialNeed[index].MaterialNum < MaterialNeed[index].TargetNum)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(MaterialNeed[index].MaterialId).GetChannel,
                    MaterialNeed[index].MaterialId, 340, LoadTables.GetInstance().GetValue<PropTable>(MaterialNeed[index].MaterialId).PropName);
                return;
            }
        }
        if (MainUI.LoginMsg.lGameGold < gold)
        {
            UIUtility.Instance.OpenGetWayPanel(
                LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel,
                1, 234);
            return;
        }
        // Sends the user id, UserEid and EquipmentId of the selected equipment, followed by the
        // fixed values "0" and "1".
        Singleton<HttpHelper>.Instance.requestGreateEquipment<string>("InterfaceQpApi/Equipment/EquipmentProduction.aspx", createOnCallBack,
            new string[] { MainUI.LoginMsg.dwUserID.ToString(), equipInfo1.UserEid.ToString(), equipInfo1.EquipmentId.ToString(), "0", "1"}); //装备铸造
    }

    void createOnCallBack(HttpConvert resultParam)
    {
        if (resultParam.code == 0)
        {
            // The reload keeps nowIndex and so selects the same entry again; showSuccess runs
            // before that response arrives, while the detail panel still shows the forged item.
            equipmentListRequest();
            showSuccess();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(resultParam.msg);
        }
    }

    private void showSuccess()
    {
        EquipmentPanel.Instance.RefreshOfEquipmentCreate();
        AudioManager.Instance.PlayEffect("Upgrade", false);//音效
        // Copies the frame, icon and coloured name of the detail panel into the success view bound
        // in Show.
        boxSucess.url = box.url;
        iconSucess.url = icon.url;
        nameSucess.text = name.text; 
    }

    /// <summary>
    /// Tab index 0, 1 and 2 map to Soket1, Soket2 and Soket3, each passing fields 1 and 4 to
    /// SetUrl.
    /// </summary>
    void ZhuRenderer(int index, GObject item)
    {
        if (index == 0)
        {
            UIUtility.Instance.SetUrl(item.asCom.GetChild("box").asLoader, item.asCom.GetChild("spot").asLoader, spotMsg[1], spotMsg[4]);
        }
        else if (index == 1)
        {
            UIUtility.Instance.SetUrl(item.asCom.GetChild("box").asLoader, item.asCom.GetChild("spot").asLoader, icon1[1], icon1[4]);
        }
        else
        {
            UIUtility.Instance.SetUrl(item.asCom.GetChild("box").asLoader, item.asCom.GetChild("spot").asLoader, icon2[1], icon2[4]);
        }
    }
}

/// <summary>
/// Payload of the forging-materials response.
/// </summary>
public class MaterialInfo
{
    public List<MaterialData> MaterialList;
}

public class MaterialData
{
    public int MaterialId;
    /// <summary>
    /// Amount held, compared with TargetNum, the amount required, before forging.
    /// </summary>
    public long MaterialNum;
    public long TargetNum;
}
