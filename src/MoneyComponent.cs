/*
 * A FairyGUI component that shows a currency icon next to its amount.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
/// <summary>
/// 货币
/// </summary>
public class MoneyComponent : GComponent
{
    private GLoader icon;
    private GTextField coinValue;
    public MoneyComponent()
    {

    }

    public override void ConstructFromXML(XML xml)
    {
        icon = GetChild("icon").asLoader;
        coinValue = GetChild("CoinValue").asTextField;
    }

    /// <summary>
    /// ConstructFromXML must have run first, or both child fields are still null.
    /// </summary>
    public void SetData(string path,long data)
    {
        this.icon.url=path;
        this.coinValue.text = data.ToString();
    }
}
