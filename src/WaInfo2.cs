/*
 * Same as WaInfo1, but bound to children whose names end in 2; ConstructFromXML must run before
 * SetData, whose fields stay null until then.
 */
using FairyGUI;

/// <summary>
/// 比武场第二个姬娃的名字和战力
/// </summary>
public class WaInfo2 : GComponent
{
    GTextField waName;
    GTextField ce;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        waName = GetChild("wa_name2").asTextField;
        ce = GetChild("zhanli_num2").asTextField;
    }

    public void SetData(string name, string zhanli)
    {
        waName.text = name;
        ce.text = zhanli;
    }
}
