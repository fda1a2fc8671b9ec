/*
 * List row for GetWayPanel that shows a module icon from ModularTypeTable, jumps to that module
 * via UIUtility.Go on click and closes the panel.
 */
using FairyGUI;
using FairyGUI.Utils;

public class GetWayItem : GComponent
{
	GLoader box;
	private GetWay info;
	public GetWayItem()
	{
	
	}

	public override void ConstructFromXML(XML xml)
	{
		box=GetChild("box").asLoader;
		onClick.Set(()=>GoThere());
	}

	public void SetData(GetWay getWay)
	{
		info=getWay;
		box.url=string.Format("ui://HuluUi/{0}",LoadTables.GetInstance().GetValue<ModularTypeTable>(getWay.Module).Icon);
	}

	void GoThere()
	{
        UIUtility.Instance.Go((int)info.Module,info.param);
        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
	}
}
