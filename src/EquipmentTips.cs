/*
 * Shows an equipment detail popup that compares the displayed item with another one and lets the
 * player equip it, unequip it or open the upgrade panel. One SetData overload fetches the
 * displayed item from the server and compares it with the item passed in. The other shows the
 * passed item against itself, which hides every change marker. Both end in the private SetData,
 * which fills the labels, buttons and attribute rows and stores the socket fields that
 * RenderZhuLinListItem reads. The equip and unload handlers send a wear-change request and, on
 * success, refresh HLTrain and close the popup.
 */
using FairyGUI;
using System.Collections.Generic;
using System;

public class EquipmentTips: BaseUIForm
{
    //============数据部分==========================
    private static EquipmentTips _instance;
    /// <summary>
    /// Split socket strings, rebuilt on every render; list indexes 0 to 2 match slots 1 to 3.
    /// </summary>
    List<string[]> spots = new List<string[]>();
    
    //============组件部分==========================
    GComponent suitIcon;
    GTextField fight;
    GTextField quality;
    GTextField equipmentName;
    GLoader icon;
    GLoader box;
    GList star;
    List<GTextField> property;
    List<GTextField> property_num;
    List<GTextField> change_tips;
    List<GLoader> icon_up;
    GButton equip;
    GButton unload;
    GButton bt_shengji;
    GList zhulin;

    /// <summary>
    /// MineEquipment is the comparison item and Equipment the item shown; the star and slot
    /// renderers and the button handlers all read Equipment.
    /// </summary>
    EquipmentInfo MineEquipment;
    EquipmentInfo Equipment;

    bool other;
    public EquipmentTips()
    {

    }

    public static EquipmentTips Instance
    {
        get
        {

            // The instance is created on first access and set to popup mode then.
            if (_instance == null)
            {
                _instance = new EquipmentTips();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = FairyGUI.UIPackage.CreateObject("equipmentPackage", "tips_equipment").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        property = new List<GTextField>();
        property_num = new List<GTextField>();
        change_tips = new List<GTextField>();
        icon_up = new List<GLoader>();
        GComponent frame = contentPane.GetChild("Content").asCom;
        fight = frame.GetChild("zhanli_num").asTextField;
        equipmentName = frame.GetChild("name").asTextField;
        quality = frame.GetChild("quality").asTextField;
        icon = frame.GetChild("icon").asLoader;
        box = frame.GetChild("box").asLoader;
        star = frame.GetChild("stars").asList;

        suitIcon = frame.GetChild("icon_zs").asCom;
        property.Add(frame.GetChild("gong1_tip").asTextField);
        property.Add(frame.GetChild("gong2_tip1").asTextField);
        property.Add(frame.GetChild("gong2_tip2").asTextField);
        property_num.Add(frame.GetChild("gong1_num").asTextField);
        property_num.Add(frame.GetChild("gong2_num1").asTextField);
        property_num.Add(frame.GetChild("gong2_num2").asTextField);
        change_tips.Add(frame.GetChild("gong1_changeNum").asTextField);
        change_tips.Add(frame.GetChild("gong2_changeNum1").asTextField);
        change_tips.Add(frame.GetChild("gong2_changeNum2").asTextField);
        icon_up.Add(frame.GetChild("icon_updonw1").asLoader);
        icon_up.Add(frame.GetChild("icon_updonw2").asLoader);
        icon_up.Add(frame.GetChild("icon_updonw3").asLoader);
        equip = frame.GetChild("equip").asButton;
        unload = frame.GetChild("unload").asButton;
        bt_shengji = frame.GetChild("bt_shengji").asButton;
        zhulin = frame.GetChild("zhulin_shuxin").asList;

        contentPane.GetChild("close").onClick.Set(close);
        equip.onClick.Set(equipClick);
        unload.onClick.Set(unloadClick);
        bt_shengji.onClick.Set(ShengJiButton);

        star.itemRenderer = RenderStarListItem;
        zhulin.itemRenderer = RenderZhuLinListItem;
    }

    void RenderStarListItem(int index, GObject obj)
    {
        // Uses the displayed item's level; with Levels 2 the first two of the five stars are big.
        obj.asCom.GetChild("big_star").visible = index < Equipment.Levels;
    }

    /// <summary>
    /// 刷新装备信息
    /// </summary>
    /// <param name="equipment">装备信息</param>
    public void SetData(EquipmentInfo equipment, int type)
    {
        // The passed item becomes the comparison and the response becomes the displayed item; on a
        // failed response nothing is redrawn.
        MineEquipment = equipment;
        Singleton<HttpHelper>.Instance.requestEquipmentDetail<EquipmentInfo>("InterfaceQpApi/Equipment/EquipmentDetail.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                Equipment = (EquipmentInfo)info.data;

                // Items fetched this way always get the action buttons.
                SetData(true);
            }

        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), type.ToString() });
    }

    /// <summary>
    /// With both fields set to the same item, the EquipmentId check in the render hides all change
    /// markers.
    /// </summary>
    public void SetData(EquipmentInfo equipment, bool visible = true)
    {
        MineEquipment = equipment;
        Equipment = equipment;
        SetData(visible);
    }

    void SetData(bool visible = true)
    {
        //刷新界面
        equipmentName.text = UIUtility.Instance.SetEquipNameColor(Equipment.EquipmentGrade, Equipment.EquipmentName);
        fight.text = Equipment.CombatPower.ToString();

        //刷新等级
        star.numItems = 5;

        //刷新装备信息
        icon.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<EquipmentListTable>(Equipment.EquipmentId).EPIcon);
        box.url = string.Format("ui://BagPackage/pz_box{0}", Equipment.EquipmentGrade == 0 ? 1 : Equipment.EquipmentGrade);
        quality.text = UIUtility.Instance.SetEquipNameColor(Equipment.EquipmentGrade, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + Equipment.EquipmentGrade).msg);

        if (visible)
        {
            // Unload shows only when the item sits on the current battery, and equip shows in
            // exactly the other cases.
            unload.visible = Equipment.FortId != 0 && Equipment.FortId == HLTrain.Instance.curBatteryData.id;
            equip.visible = Equipment.FortId == 0 || Equipment.FortId != HLTrain.Instance.curBatteryData.id;
            bt_shengji.visible = true;
            // Equip is usable when the item is either not exclusive or exclusive to the current
            // battery, and the battery level reaches LevelsWear; with LevelsWear 30 and level 25
            // it is grayed.
            equip.grayed = !((Equipment.Exclusive == 0 || HLTrain.Instance.curBatteryData.id == Equipment.Exclusive) && !(HLTrain.Instance.curBatteryData.level < Equipment.LevelsWear));
        }
        else
        {
            unload.visible = false;
            equip.visible = false;
            bt_shengji.visible = false;
        }

        //判断装备等级,计算使用的佩戴等级,套装判定
        int i = Equipment.LevelsWear % 10 == 0 ? (Equipment.LevelsWear / 10) : (Equipment.LevelsWear / 10 + 1);

        //套装
        if (Equipment.Exclusive != 0)
        {
            suitIcon.visible = true;
            // Exclusive is also used as the suit icon number in the image URL.
            suitIcon.GetChild("icon").asLoader.url = string.Format("ui://equipmentPackage/icon_zs_w{0}", Equipment.Exclusive);
        }
        else
        {
            suitIcon.visible = false;
        }

        string[] vices = Equipment.ViceAttributeName.Split(',');
        string[] numbers = Equipment.ViceAttributeNumber.Split(',');

        //获得主属性所在下标
        int x = 0;
        for (int i1 = 0; i1 < vices.Length; i1++)
        {
            if (vices[i1] == Equipment.MainAttributeName)
            {
                x = i1;
            }
        }

        // Moves the main attribute to the front of both arrays, keeping names and numbers paired.
        vices = stringConvert(vices, x);

        numbers = stringConvert(numbers, x);

        string[] vice2 = null;
        string[] number2 = null;

        //当前装备属性列表刷新
        if (MineEquipment != null)
        {
            // The comparison arrays are not reordered; the rows below search them by name.
            vice2 = MineEquipment.ViceAttributeName.Split(',');
            number2 = MineEquipment.ViceAttributeNumber.Split(',');
        }

        for (int j = 0; j < vices.Length; j++)
        {
            property[j].visible = true;
            property_num[j].visible = true;
            property[j].text = UIUtility.Instance.GetPropertyName(vices[j]);
            property_num[j].text = UIUtility.Instance.GetPropertyValue(vices[j], int.Parse(numbers[j]));

            //判定是否为对比属性
            if (MineEquipment == null || Equipment.EquipmentId != MineEquipment.EquipmentId)
            {
                // Markers show when there is no comparison item or its EquipmentId differs from
                // the displayed one.
                change_tips[j].visible = true;
                icon_up[j].visible = true;

                //判断类型--当打开别人界面时 要显示属性增益或降低--只有信息和红点箭头
                if (vice2 != null && UIUtility.ContainsItem(vice2, vices[j]))
                {
                    // For a shared attribute, the first match in the comparison item gives the
                    // other value. The difference is shown as a positive number: green with an up
                    // arrow for a gain, orange with a down arrow for a loss. For example, 120
                    // against 100 shows 20 with an up arrow, and equal values hide the marker.
                    int x1 = 0;
                    for (int k = 0; k < vice2.Length; k++)
                    {
                        if (vice2[k] == vices[j])
                        {
                            x1 = k;
                            break;
                        }
                    }
                    if (long.Parse(numbers[j]) > long.Parse(number2[x1]))
                    {
                        change_tips[j].text = string.Format("[color=#4AD468]{0}[/color]", UIUtility.Instance.GetPropertyValue(vices[j], int.Parse(numbers[j]) - int.Parse(number2[x1])));
                        icon_up[j].url = "ui://equipmentPackage/icon_up";
                    }
                    else if (long.Parse(numbers[j]) < long.Parse(number2[x1]))
                    {
                        change_tips[j].text = string.Format("[color=#FF6600]{0}[/color]", UIUtility.Instance.GetPropertyValue(vices[j], int.Parse(number2[x1]) - int.Parse(numbers[j])));
                        icon_up[j].url = "ui://equipmentPackage/icon_down";
                    }
                    else
                    {
                        change_tips[j].visible = false;
                        icon_up[j].visible = false;
                    }
                }
                else
                {
                    // An attribute that the comparison lacks, or any attribute when there is no
                    // comparison, shows its whole value as a gain.
                    change_tips[j].text = string.Format("[color=#4AD468]{0}[/color]", UIUtility.Instance.GetPropertyValue(vices[j], int.Parse(numbers[j])));
                    icon_up[j].url = "ui://equipmentPackage/icon_up";
                }
            }
            else
            {
                change_tips[j].visible = false;
                icon_up[j].visible = false;
            }
        }
        // Unused rows, out of the three, are hidden together with their markers.
        for (int j = vices.Length; j < property.Count; j++)
        {
            property[j].visible = false;
            property_num[j].visible = false;
            change_tips[j].visible = false;
            icon_up[j].visible = false;
        }

        // The slot renderer reads fields 1, 2 and 3 of each socket string.
        spots.Clear();

        spots.Add(Equipment.Soket1.Split('|'));
        spots.Add(Equipment.Soket2.Split('|'));
        spots.Add(Equipment.Soket3.Split('|'));

        zhulin.numItems = 3;
    }

    void RenderZhuLinListItem(int index, GObject obj)
    {
        EquipmentTips_GemItem item = (EquipmentTips_GemItem)obj;

        bool isClear = true;
        // A slot is clear while the item is below its grade and level threshold. With a threshold
        // of grade 3 level 2, grade 2 and grade 3 level 1 are clear, while grade 3 level 2 and
        // grade 4 are not.
        if (Equipment.EquipmentGrade > int.Parse(spots[index][2]))
        {
            isClear = false;
        }
        else if (Equipment.EquipmentGrade == int.Parse(spots[index][2]))
        {
            isClear = Equipment.Levels < int.Parse(spots[index][3]);
        }

        if (Equipment.EquipmentNoteList == null)
        {
            item.SetData(null, spots[index][1], isClear, int.Parse(spots[index][2]), int.Parse(spots[index][3]));
            return;
        }
        // GrooveType is 1-based, so slot index 0 matches GrooveType 1; the first matching note is
        // used, and no match passes null.
        for (int i = 0; i < Equipment.EquipmentNoteList.Count; i++)
        {
            if (Equipment.EquipmentNoteList[i].GrooveType == index + 1)
            {
                item.SetData(Equipment.EquipmentNoteList[i], spots[index][1], isClear, int.Parse(spots[index][2]), int.Parse(spots[index][3]));

                return;
            }
        }
        item.SetData(null, spots[index][1], isClear, int.Parse(spots[index][2]), int.Parse(spots[index][3]));
    }

    /// <summary>
    /// Moves strs[index] to the front in place and returns the same array: A,B,C with index 2
    /// becomes C,A,B. Array.Copy keeps the overlapping shift correct.
    /// </summary>
    private string[] stringConvert(string[] strs,int index)
    {
        string str = strs[index];
        Array.Copy(strs, 0, strs, 1, index);
        strs[0] = str;

        return strs;
    }

    void equipClick()
    {
        if (equip.grayed)
        {
            return;
        }
        // The comparison item's UserEid goes in the second slot of the request, or "0" when there
        // is no comparison item.
        string lWearHeroid = "0";
        if (MineEquipment != null)
        {
            lWearHeroid = MineEquipment.UserEid.ToString();
        }

        // An item worn on another battery needs confirmation first; the message fills string entry
        // 369 with that battery's cannon name and the item name.
        if (Equipment.FortId != 0 && Equipment.FortId != HLTrain.Instance.curBatteryData.id)
        {
            TipsBox.Instance.ShowTwoBtnTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(369).msg, LoadTables.GetInstance().GetValue<CannonTable>(Equipment.FortId).cannonName, Equipment.EquipmentName)
                , string.Empty
                , string.Empty
                , string.Empty
                , () =>
                {
                    // Confirming sends the same request as the direct path below.
                    Singleton<HttpHelper>.Instance.requestChangetEquipment<string>("InterfaceQpApi/Equipment/EquipmentWearChange.aspx", (HttpConvert info) =>
                    {
                        if (info.code == 0)
                        {
                            unload.visible = true;
                            equip.visible = false;
                            HLTrain.Instance.Refresh();
                            close();
                        }
                        else
                        {
                            TipsBox.Instance.ShowTipsBox(info.msg);
                        }
                    }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), lWearHeroid, Equipment.UserEid.ToString(), HLTrain.Instance.curBatteryData.id.ToString(), "1", Equipment.Type.ToString() });
                });
            return;
        }


        Singleton<HttpHelper>.Instance.requestChangetEquipment<string>("InterfaceQpApi/Equipment/EquipmentWearChange.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                unload.visible = true;
                equip.visible = false;
                HLTrain.Instance.Refresh();
                close();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(info.msg);
            }
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), lWearHeroid, Equipment.UserEid.ToString(), HLTrain.Instance.curBatteryData.id.ToString(), "1", Equipment.Type.ToString() });
    }

    /// <summary>
    /// Sends the same request as equipping, but with the item's UserEid in the second slot, "0" in
    /// the third and "2" as the fifth value.
    /// </summary>
    void unloadClick()
    {
        Singleton<HttpHelper>.Instance.requestChangetEquipment<string>("InterfaceQpApi/Equipment/EquipmentWearChange.aspx", (HttpConvert info) =>
        {
            if (info.code == 0)
            {
                unload.visible = false;
                equip.visible = true;
                HLTrain.Instance.Refresh();
                close();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(info.msg);
            }
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), Equipment.UserEid.ToString(), "0", HLTrain.Instance.curBatteryData.id.ToString(), "2", Equipment.Type.ToString() });
    }

    protected override void Recycle()
    {
        // Removes the form registration under the same name that close uses.
        UIManager.Instance.RemoveUIForm("EquipmentTips");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("EquipmentTips");
    }
    private void ShengJiButton()
    {
        // Opens EquipmentPanel with the value 2 and the displayed item's Type.
        UIManager.Instance.ShowUIForms("EquipmentPanel", 2, Equipment.Type);
    }
}
