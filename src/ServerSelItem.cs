/*
 * List item for one server. SetItem stores the Services object and shows its name. The status icon
 * from LoginPackage is shown only when GetStatusUrl returns a non-empty name, and hidden
 * otherwise.
 */
using UnityEngine;
using FairyGUI;
public class ServerSelItem : GButton
{
    private GTextField nameText;
    private GLoader serviceStatus;
    public Services services;
    public ServerSelItem() : base()
    {

    }
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        nameText = GetChild("name_fuwuqi").asTextField;
        serviceStatus = GetChild("name_zhuangtai").asLoader;
    }
    public void SetItem(Services services)
    {
        this.services = services;
        if (services.GetStatusUrl()!=string.Empty)
        {
            serviceStatus.visible = true;
            serviceStatus.url ="ui://LoginPackage/"+ services.GetStatusUrl();
        }
        else
        {
            serviceStatus.visible = false;
        }
        nameText.text = services.Name;
    }
}
