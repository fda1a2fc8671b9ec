/*
 * ConstructFromXML must run first to bind the two text children; SetData then writes both texts,
 * and calling it earlier meets null fields.
 */
using FairyGUI;

/// <summary>
/// 比武场出战姬娃的名字和战力
/// </summary>
public class WaInfo1 : GComponent
{
    GTextField waName;
    GTextField ce;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        waName = GetChild("wa_name1").asTextField;
        ce = GetChild("zhanli_num1").asTextField;
    }

    public void SetData(string name, string zhanli)
    {
        waName.text = name;
        ce.text = zhanli;
    }
}
