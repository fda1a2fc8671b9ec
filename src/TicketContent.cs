/*
 * Counter widget: ConstructFromXML binds the CoinValue text and the add button, whose click opens
 * the Shop form with argument 2, and setValue shows the given number as text.
 */
using UnityEngine;
using FairyGUI;

public class TicketContent : GComponent
{
    private GTextField Value;
    private GButton add;

    public TicketContent()
        : base()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        Value = this.GetChild("CoinValue").asTextField;
        add = this.GetChild("add").asButton;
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
