/*
 * Currency widget: ConstructFromXML binds the CoinValue text and the change button, whose click
 * opens the Shop form with argument 11, and setValue writes the given number as text.
 */
using UnityEngine;
using FairyGUI;

public class GoldContent : GComponent
{
    private GTextField Value;
    private GButton add;

    public GoldContent()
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
        UIManager.Instance.ShowUIForms("Shop", 11);
    }

    public void setValue(long s)
    {
        Value.text = s.ToString();
    }
}
