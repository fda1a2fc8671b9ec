/*
 * Component that shows a number in its CoinValue text field through setValue and calls
 * UIUtility.Go(25, 0) when its add button is clicked; ConstructFromXML must run first to bind both
 * children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class BookContent : GComponent
{
    /// <summary>
    /// 数值
    /// </summary>
    private GTextField Value;
    /// <summary>
    /// 购买
    /// </summary>
    private GButton add;
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        Value = GetChild("CoinValue").asTextField;
        add = GetChild("add").asButton;
        add.onClick.Set(delegate ()
        {
            UIUtility.Instance.Go(25, 0);
        });
    }

	public void setValue(long value)
	{
		Value.text = value.ToString();
	}
}
