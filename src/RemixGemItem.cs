/*
 * Shows one gem with its icon, color frame and a list of attribute bonuses, and reports its index
 * to a caller's action when clicked. SetData fills everything from a GemData and sets the list
 * length. Setting the length makes FairyGUI call RenderListItem once per attribute, which reads
 * the split arrays kept in fields. SetNull clears the icon, the frame and the list.
 */
using FairyGUI;
using System;

/// <summary>
/// 魂灵重铸界面，魂灵道具界面
/// </summary>
public class RemixGemItem : GComponent
{
    #region 组件
    private GLoader icon;
    private GLoader color;
    private GList property;
    #endregion

    /// <summary>
    /// Index reported to endAction on click; the handler reads this field, so it reports the value
    /// from the latest SetData.
    /// </summary>
    private int mIndex;
    private string[] attitube;
    private string[] attituveValue;

    public override void ConstructFromXML(FairyGUI.Utils.XML aXML)
    {
        base.ConstructFromXML(aXML);
        icon = GetChild("icon").asLoader;
        color = GetChild("color").asLoader;
        property = GetChild("shuxin2").asList;
        //设置属性列表界面
        property.itemRenderer = RenderListItem;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="index">索引</param>
    /// <param name="data"></param>
    public void SetData(int index, GemData data, Action<int> endAction)
    {
        mIndex = index;
        EquipmentSoulListTable spSourceData = LoadTables.GetInstance().GetValue<EquipmentSoulListTable>(data.SpiritId);
        icon.url = string.Format("ui://HuluUi/{0}", spSourceData.IconID);
        switch (data.ColorType)
        {
            case 1:
                color.url = "ui://equipmentPackage/zhulin_run1_red";
                break;
            case 2:
                color.url = "ui://equipmentPackage/zhulin_run2_blue";
                break;
            case 3:
                color.url = "ui://equipmentPackage/zhulin_run3_yellow";
                break;
            case 6:
                color.url = "ui://equipmentPackage/zhulin_run6_green";
                break;
            default:
                color.url = string.Empty;
                break;
        }

        // Set replaces any earlier click handler, so repeated SetData calls do not stack
        // callbacks; a null endAction makes clicks do nothing.
        onClick.Set(delegate ()
        {
            if (endAction != null)
                endAction(mIndex);
        });
        //拆分属性名和对应属性值
        attitube = data.AttributeName.Split(',');
        // Kept as fields because RenderListItem reads them by index later; AttributeNumber must
        // hold an int at every index AttributeName has.
        attituveValue = data.AttributeNumber.Split(',');
        property.numItems = attitube.Length;
    }

    /// <summary>
    /// 为属性列表项赋值
    /// </summary>
    /// <param name="index"></param>
    /// <param name="gObject"></param>
    private void RenderListItem(int index, GObject gObject)
    {
        gObject.asCom.GetChild("num").asTextField.text = UIUtility.Instance.GetPropertyName(attitube[index]) + "+"
                                                                 + UIUtility.Instance.GetPropertyValue(attitube[index], int.Parse(attituveValue[index]));
    }

    /// <summary>
    /// 重置为空
    /// </summary>
    public void SetNull()
    {
        icon.url = string.Empty;
        color.url = string.Empty;
        property.numItems = 0;
    }
}
