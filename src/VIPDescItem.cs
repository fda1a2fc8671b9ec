/*
 * Row for one VIP description: SetData writes the text into the info field found at construction.
 */
using UnityEngine;
using FairyGUI;
public class VIPDescItem : GComponent
{
    private GTextField desc;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        desc = GetChild("info").asTextField;
    }

    public void SetData(string descText)
    {
        desc.text = descText;
    }
}
