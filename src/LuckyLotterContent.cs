/*
 * Counter widget: the change button opens the Shop form with argument 2, and setValue writes the
 * number into the CoinValue text that ConstructFromXML bound.
 */
using UnityEngine;
using FairyGUI;

public class LuckyLotterContent : GComponent
{
    private GTextField Value;
    private GButton add;

    public LuckyLotterContent()
        : base()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        Value = this.GetChild("CoinValue").asTextField;
        add = this.GetChild("change").asButton;
        add.onClick.Set(openShop);
    }

    public void openShop()
    {
        UIManager.Instance.ShowUIForms("Shop", 2);
    }

    public void setValue(long s)
    {
        Value.text = s.ToString();
    }
}
