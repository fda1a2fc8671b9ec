/*
 * Reward cell: SetData looks up the item in PropTable and sets its icon, the quality frame and the
 * count. A click shows item tips for the entry from the last SetData, so SetData must run before
 * the cell can be clicked.
 */
using FairyGUI;
using FairyGUI.Utils;

public class ChapterRewardItem : GComponent
{

    GLoader icon;
    GTextField num;
    GLoader box;
    PropTable propTable;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        box = GetChild("box").asLoader;
        num = GetChild("num").asTextField;
        onClick.Set(OnClick);
    }

    public void SetData(int id, int _num)
    {
        propTable = LoadTables.GetInstance().GetValue<PropTable>(id);
        icon.url = string.Format("ui://HuluUi/{0}", propTable.Pic);
        box.url = string.Format("ui://BagPackage/pz_box{0}", propTable.Quality);
        num.text = _num.ToString();
    }

    void OnClick()
    {
        TipsBox.Instance.ShowItemTipsPanel(propTable);
    }
}
