/*
 * FairyGUI list item for one fish target: looks up the fish row by id and fills in icon, name and
 * count.
 */
using FairyGUI;
using FairyGUI.Utils;

/// <summary>
/// 关卡要打的一种鱼：鱼的图标、名字和数量；id 为 0 表示任意鱼
/// </summary>
public class ChapterMonster : GComponent
{
    GLoader icon;
    GTextField title;
    GTextField num;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        title = GetChild("name").asTextField;
        num = GetChild("num").asTextField;
    }

    public void SetData(int id, int _num)
    {
        FishTable fish = LoadTables.GetInstance().GetValue<FishTable>(id);
        // Id 0 clears the icon, but the name is still taken from the row looked up for id 0.
        icon.url = id == 0 ? string.Empty : string.Format("ui://HuluUi/{0}", fish.resource2DID);
        title.text = fish.name;
        num.text = _num.ToString();
    }
}
