/*
 * List-item button for one piece of equipment. It shows the name, icon, grade frame, quality,
 * exclusive badge, attributes with the main attribute first, and three socket entries.
 * EquipmentCreate's virtual list calls SetData whenever it renders this object. A click reports
 * the stored index and equipment back through the callback, which loads the detail panel.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentCreateItem : GButton
{
    private GTextField name;
    private GLoader icon;
    private GTextField quality;
    private GLoader box;
    private List<GTextField> property;
    private List<GTextField> propertyValue;
    private GComponent icon_zhuanshu;
    private GList zhuList;
    private string[] spotMsg;
    private string[] icon1;
    private string[] icon2;
    /// <summary>
    /// Selection callback, set on the first SetData only.
    /// </summary>
    private System.Action<int, EquipmentInfo> call;
    private EquipmentInfo equipInfo1;
    /// <summary>
    /// Data index of the equipment this object currently shows; a reused object receives a new
    /// value on each SetData.
    /// </summary>
    private int nowIndex;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        property = new List<GTextField>();
        propertyValue = new List<GTextField>();
        name = GetChild("name").asTextField;
        quality = GetChild("quality").asTextField;
        icon = GetChild("icon").asLoader;
        box = GetChild("box").asLoader;
        property.Add(GetChild("gong1_tip").asTextField);
        property.Add(GetChild("gong2_tip1").asTextField);
        property.Add(GetChild("gong2_tip2").asTextField);
        propertyValue.Add(GetChild("gong1_num").asTextField);
        propertyValue.Add(GetChild("gong2_num1").asTextField);
        propertyValue.Add(GetChild("gong2_num2").asTextField);
        icon_zhuanshu = GetChild("icon_zhuanshu").asCom;
        zhuList = GetChild("zhulin").asList;
        zhuList.itemRenderer = ZhuRenderer;
    }

    /// <summary>
    /// Index 0, 1 and 2 read the split Soket1, Soket2 and Soket3 arrays, passing fields 1 and 4 of
    /// each to SetUrl.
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

    /// <summary>
    /// Overwrites all displayed data each call, because the virtual list reuses this object for
    /// different entries.
    /// </summary>
    public void SetData(int nowIndex, EquipmentInfo euqipInfo, System.Action<int, EquipmentInfo> call)
    {
        this.nowIndex = nowIndex;
        this.equipInfo1 = euqipInfo;
        name.text = UIUtility.Instance.SetEquipNameColor(euqipInfo.EquipmentGrade, euqipInfo.EquipmentName);
        icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<EquipmentListTable>(euqipInfo.EquipmentId).EPIcon);
        // Grade 0 falls back to the grade 1 frame, and quality text uses string-table id 269 plus
        // the grade.
        box.url = string.Format("ui://BagPackage/pz_box{0}", euqipInfo.EquipmentGrade==0?1: euqipInfo.EquipmentGrade);
        quality.text = UIUtility.Instance.SetEquipNameColor(euqipInfo.EquipmentGrade, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + euqipInfo.EquipmentGrade).msg);
        if(euqipInfo.Exclusive!=0)
        {
            icon_zhuanshu.visible = true;
            icon_zhuanshu.GetChild("icon_word").asLoader.url = string.Format("ui://equipmentPackage/icon_zs_w{0}", euqipInfo.Exclusive);
        }
        else
        {
            icon_zhuanshu.visible = false;
        }
        string[] propertyList = euqipInfo.ViceAttributeName.Split(',');
        string[] proppertyValue = euqipInfo.ViceAttributeNumber.Split(',');
        // Finds the last attribute named like the main attribute (default 0) and shifts the
        // earlier entries right by one, putting it first; for example, ["a","b","c"] with main "c"
        // becomes ["c","a","b"].
        int i = 0;
        for (int j = 0; j < propertyList.Length; j++)
        {
            if(propertyList[j]== euqipInfo.MainAttributeName)
            {
                i = j;
            }
        }
        string temp = propertyList[i];
        Array.Copy(propertyList, 0, propertyList, 1, i);
        propertyList[0] = temp;
        temp = proppertyValue[i];
        Array.Copy(proppertyValue, 0, proppertyValue, 1, i);
        proppertyValue[0] = temp;
        // At most three attributes fit in the three slots; the remaining slots are hidden.
        for (int index = 0; index < propertyList.Length; index++)
        {
            property[index].visible = true;
            propertyValue[index].visible = true;
            property[index].text = UIUtility.Instance.GetPropertyName(propertyList[index]);
            propertyValue[index].text = UIUtility.Instance.GetPropertyValue(propertyList[index], int.Parse(proppertyValue[index]));
        }
        for (int index = propertyList.Length; index < property.Count; index++)
        {
            property[index].visible = false;
            propertyValue[index].visible = false;
        }
        // The handler is added only once, although SetData runs on every re-render. It reads the
        // fields when clicked, so it reports the latest nowIndex and equipInfo1. The callback
        // passed on later calls is not stored.
        if (this.call == null)
        {
            onClick.Add(()=>
            {
                this.call.Invoke(this.nowIndex, this.equipInfo1);
            });
            this.call = call; 
        } 
        // The sockets are split before numItems is set, so ZhuRenderer reads this entry's data.
        spotMsg = equipInfo1.Soket1.Split('|');
        icon1 = equipInfo1.Soket2.Split('|');
        icon2 = equipInfo1.Soket3.Split('|');
        zhuList.asList.numItems = 3; 
    } 
}
