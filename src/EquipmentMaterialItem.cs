using FairyGUI;
using FairyGUI.Utils;

/// <summary>
/// One material of a forge or strengthen cost: its icon and owned / needed, in red when short.
/// </summary>
public class EquipmentMaterialItem : GComponent
{
    private GLoader icon;
    private GTextField num;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        num = GetChild("num").asTextField;
    }

    public void SetData(MaterialData data)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(data.MaterialId);
        icon.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        num.text = string.Format(data.MaterialNum >= data.TargetNum ? "{0}/{1}" : "[color=#ff0000]{0}/{1}[/color]", UIUtility.Instance.numToString(data.MaterialNum), UIUtility.Instance.numToString(data.TargetNum));
        icon.onClick.Set(() =>
        {
            TipsBox.Instance.ShowItemTipsPanel(prop);
        });
    }
}
