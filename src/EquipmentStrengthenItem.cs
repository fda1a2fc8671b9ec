/*
 * Renders one equipment card: name, icon, quality box, five level stars, up to three attribute
 * rows and three socket slots. SetData fills the labels, moves the main attribute to the first
 * row, splits the socket strings and then sets the star and slot counts. Setting those counts
 * makes the list renderers run, reading the stored level and socket arrays. Passing null blanks
 * the card.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class EquipmentStrengthenItem : GComponent
{
    GTextField quality;
    GTextField equipmentName;
    GLoader icon;
    GLoader box;
    GList star;
    List<GTextField> property;
    List<GTextField> propertyNumber;

    GObject man;
    GList zhulin;

    /// <summary>
    /// Fields of the three socket strings, split on '|'; the slot renderer reads fields 1 and 4 of
    /// each.
    /// </summary>
    string[] spot1;
    string[] spot2;
    string[] spot3;

    EquipmentInfo info;

    /// <summary>
    /// Star count read by RenderStarListItem; 0 shows no big stars.
    /// </summary>
    int levels;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        property = new List<GTextField>();
        propertyNumber = new List<GTextField>();
        quality = GetChild("quality").asTextField;
        equipmentName = GetChild("name").asTextField;
        icon = GetChild("icon").asLoader;
        box = GetChild("box").asLoader;
        star = GetChild("stars").asList;
        property.Add(GetChild("gong1_tip").asTextField);
        property.Add(GetChild("gong2_tip1").asTextField);
        property.Add(GetChild("gong2_tip2").asTextField);
        propertyNumber.Add(GetChild("gong1_num").asTextField);
        propertyNumber.Add(GetChild("gong2_num1").asTextField);
        propertyNumber.Add(GetChild("gong2_num2").asTextField);
        man = GetChild("manji");
        zhulin = GetChild("zhulin").asList;

        zhulin.itemRenderer = RenderZhuLinListItem;
        star.itemRenderer = RenderStarListItem;
    }

    public void SetData(EquipmentInfo equipment)
    {
        info = equipment;
        // A null item hides all three rows and the max marker, blanks the text and icon, uses box
        // 1 and sets levels to 0, so none of the five stars is big.
        if (equipment == null)
        {
            for (int i = 0; i < property.Count; i++)
            {
                equipmentName.text = string.Empty;
                icon.url = string.Empty;
                box.url = "ui://BagPackage/pz_box1";
                quality.text = string.Empty;
                levels = 0;
                star.numItems = 5;
                property[i].visible = false;
                propertyNumber[i].visible = false;
                man.visible = false;
            }
            return;
        }

        equipmentName.text = UIUtility.Instance.SetEquipNameColor(equipment.EquipmentGrade, equipment.EquipmentName);
        icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<EquipmentListTable>(equipment.EquipmentId).EPIcon);
        levels = equipment.Levels;
        // Grade picks the box image, with grade 0 using box 1; the quality text reads string entry
        // 269 + grade, so grade 3 reads 272.
        box.url = string.Format("ui://BagPackage/pz_box{0}", equipment.EquipmentGrade == 0 ? 1 : equipment.EquipmentGrade);
        quality.text = UIUtility.Instance.SetEquipNameColor(equipment.EquipmentGrade, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + equipment.EquipmentGrade).msg);
        // The max marker shows only at grade 4 level 5, the same condition under which
        // EquipmentStrengthen requests no upgrade.
        man.visible = equipment.EquipmentGrade == 4 && equipment.Levels == 5;

        string[] vices = equipment.ViceAttributeName.Split(',');
        string[] numbers = equipment.ViceAttributeNumber.Split(',');

        int x = 0;

        // The last match of the main attribute name wins; without a match x stays 0 and the order
        // is unchanged.
        for (int i = 0; i < vices.Length; i++)
        {
            if (vices[i] == equipment.MainAttributeName)
            {
                x = i;
            }
        }

        // Moves the main attribute to slot 0 in both arrays and shifts the earlier entries right,
        // so names and numbers stay paired: A,B,C with main B becomes B,A,C.
        string str = vices[x];
        Array.Copy(vices, 0, vices, 1, x);
        vices[0] = str;

        str = numbers[x];
        Array.Copy(numbers, 0, numbers, 1, x);
        numbers[0] = str;

        for (int i = 0; i < vices.Length; i++)
        {

            property[i].visible = true;
            propertyNumber[i].visible = true;
            property[i].text = UIUtility.Instance.GetPropertyName(vices[i]);
            propertyNumber[i].text = UIUtility.Instance.GetPropertyValue(vices[i], int.Parse(numbers[i]));
        }
        // Rows past the item's attribute count are hidden; the card has three rows.
        for (int i = vices.Length; i < property.Count; i++)
        {
            property[i].visible = false;
            propertyNumber[i].visible = false;
        }

        star.numItems = 5;

        spot1 = equipment.Soket1.Split('|');
        spot2 = equipment.Soket2.Split('|');
        spot3 = equipment.Soket3.Split('|');

        // Three slots map index 0, 1 and 2 to spot1, spot2 and spot3.
        zhulin.asList.numItems = 3;
    }

    private void RenderStarListItem(int index, GObject obj)
    {
        // An index below levels shows the big star: with levels 3, stars 0 to 2 are big.
        obj.asCom.GetChild("big_star").visible = index < levels;
    }

    private void RenderZhuLinListItem(int index, GObject obj)
    {

        if (index == 0)
        {
            UIUtility.Instance.SetUrl(obj.asCom.GetChild("box").asLoader, obj.asCom.GetChild("spot").asLoader, spot1[1], spot1[4]);
        }
        else if (index == 1)
        {
            UIUtility.Instance.SetUrl(obj.asCom.GetChild("box").asLoader, obj.asCom.GetChild("spot").asLoader, spot2[1], spot2[4]);
        }
        else
        {
            UIUtility.Instance.SetUrl(obj.asCom.GetChild("box").asLoader, obj.asCom.GetChild("spot").asLoader, spot3[1], spot3[4]);
        }
    }
}
