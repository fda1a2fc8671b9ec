/*
 * Counter widget: ConstructFromXML binds the CoinValue text and the add button, which calls
 * UIUtility.Go with MainHallBtnName.WaterJar and 0, and setValue shows the given number.
 */
using UnityEngine;
using FairyGUI;

public class HuluContent : GComponent
{
    private GTextField Value;
    private GButton add;

    public HuluContent()
        : base()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        Value = this.GetChild("CoinValue").asTextField;
        add = this.GetChild("add").asButton;
        add.onClick.Set(() =>
        {
            UIUtility.Instance.Go(MainHallBtnName.WaterJar, 0);
        });
    }

    public void setValue(long s)
    {
        Value.text = s.ToString();
    }
}
