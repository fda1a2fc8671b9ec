/*
 * Tab button for the server list: SetItem shows the given name and stores the ServerTabEnum in the
 * public tabEnum field for callers to read.
 */
using UnityEngine;
using FairyGUI;
public class ServerTabItem : GButton
{
    public ServerTabEnum tabEnum;
    private GTextField tabNameText;

    public ServerTabItem() : base()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        tabNameText = GetChild("name_fuwu").asTextField;
    }

    public void SetItem(string name, ServerTabEnum tabEnum)
    {
        this.tabNameText.text = name;
        this.tabEnum = tabEnum;
    }
}
