/*
 * Shows one item slot: ConstructFromXML binds the icon, count and quality frame children, and
 * setData fills them from the prop table and makes a click open that item's tip panel.
 */
using UnityEngine;
using FairyGUI;


public class ItemIcon : GComponent  
{
    private GLoader icon;

    private GTextField num;

    private GLoader box;

    public ItemIcon()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        icon = GetChild("icon").asLoader;
        num = GetChild("num").asTextField;
        box = GetChild("box").asLoader;
    }

    public void setData(int propId, int propNum)
    {
        PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(propId);
        icon.url = string.Format("ui://HuluUi/{0}", _prop.Pic);

        box.url = string.Format("ui://BagPackage/pz_box{0}", _prop.Quality);

        // A count of exactly 1 hides the label; any other number, 0 included, is shown.
        num.visible = propNum == 1 ? false : true;
        num.text = propNum.ToString();

        onClick.Set(() => {
            TipsBox.Instance.ShowItemTipsPanel(_prop);
        });
    }
}
