/*
 * Shows one gem socket on an equipment tip, either filled with the gem's icon and attribute
 * bonuses or empty. The "qian" controller picks the page: 0 for a filled socket, 1 for an empty
 * one, and 2 for an empty one with unlock text. The quality string picks the frame image
 * separately, so it is applied in both cases, and unknown values clear the frame.
 */
using FairyGUI;
using System;

/// <summary>
///宝石镶嵌界面
/// </summary>
public class EquipmentTips_GemItem : GComponent
{
    #region 组件
    private GLoader color;
    private GLoader icon;
    private GTextField property;
    #endregion

    private Controller control;
    private GTextField unlockText;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        color = GetChild("color").asLoader;
        icon = GetChild("icon").asLoader;
        property = GetChild("ad_num").asTextField;
        unlockText = GetChild("lock_text").asTextField;
        control = GetController("qian");
    }

    /// <summary>
    /// 设置数据，包括显示和数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="quality"></param>
    public void SetData(EquipmentGemData data, string quality, bool IsShowUnlock, int swallowQuality, int num)
    {
        if (data == null)
        {
            // With IsShowUnlock true the page is 2 and the text comes from string table row 219
            // with num passed through getChinaeseNum and styled by swallowQuality; otherwise the
            // page is 1 and unlockText keeps its old text.
            control.selectedIndex = IsShowUnlock ? 2 : 1;
            if (IsShowUnlock)
            {
                unlockText.text = UIUtility.Instance.GetQualityCannonName(swallowQuality, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(num)), false);
            }
            icon.url = string.Empty;
        }
        else
        {
            EquipmentSoulListTable spSourceData = LoadTables.GetInstance().GetValue<EquipmentSoulListTable>(data.SpiritId);
            icon.url = string.Format("ui://HuluUi/{0}", spSourceData.IconID);
            control.selectedIndex = 0;
            //拆分属性名和对应属性值
            string[] attributeName = data.AttributeName.Split(',');
            string[] attributeNumber = data.AttributeNumber.Split(',');
            property.text = string.Empty;
            // The two comma-separated lists are paired by index, so AttributeNumber needs an int
            // at every index AttributeName has; two names give two segments, each a name, "+", a
            // value and a trailing space.
            for (int i = 0; i < attributeName.Length; i++)
            {
                property.text += UIUtility.Instance.GetPropertyName(attributeName[i]) + "+" +UIUtility.Instance.GetPropertyValue(attributeName[i],int.Parse( attributeNumber[i])) + " ";
            }
        }
        switch (quality)
        {
            case "1":
                color.url = "ui://equipmentPackage/zhulin_run1_red";
                break;
            case "2":
                color.url = "ui://equipmentPackage/zhulin_run2_blue";
                break;
            case "3":
                color.url = "ui://equipmentPackage/zhulin_run3_yellow";
                break;
            case "6":
                color.url = "ui://equipmentPackage/zhulin_run6_green";
                break;
            default:
                color.url = string.Empty;
                break;
        }
    }
}
