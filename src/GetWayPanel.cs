/*
 * Popup singleton listing ways to obtain something, with a tip line above them. SetData takes a
 * List<GetWay>, a Game_StringTable id and an optional value for the tip. OnAddForm sizes the list,
 * which hands each entry to its GetWayItem row, and then fills the tip text.
 */
using System.Collections.Generic;
using FairyGUI;
/// <summary>
/// 获得界面
/// </summary>
public class GetWayPanel : BaseUIForm
{

	GTextField tips;
	GList list;
	List<GetWay> info;
	int tipID;
	/// <summary>
	/// Fields persist on the singleton between openings. A tipValue that was never set stays null,
	/// which is not equal to string.Empty, so the Format branch runs and the slot comes out empty.
	/// </summary>
	string tipValue;
    private static GetWayPanel _instance;
    public static GetWayPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetWayPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

	public override void SetData(params object[] arvgs)
	{
		base.SetData(arvgs);
		if (arvgs.Length > 0)
		{
			info = (List<GetWay>) arvgs[0];
		}
        if(arvgs.Length > 1)
		{
            tipID = (int)arvgs[1];
        }
		 if(arvgs.Length > 2)
		{
            tipValue = arvgs[2].ToString();
        }
	}
	protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("TipsPackage", "tips_getway").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		GComponent childPane = contentPane.GetChild("Content").asCom;
		tips=childPane.GetChild("tip").asTextField;
		childPane.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() => close());
		list=childPane.GetChild("item_getway").asList;
		list.itemRenderer=ListRender;
	}
   
	protected override void OnAddForm()
	{
		base.OnAddForm();
		list.numItems = info.Count;
		// With an empty tipValue the tip text is shown raw; otherwise tipValue fills its {0} slot.
		if(tipValue==string.Empty)
		tips.text=LoadTables.GetInstance().GetValue<Game_StringTable>(tipID).msg;
		else
		tips.text=string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(tipID).msg,tipValue);
	}

	void ListRender(int index, GObject item)
	{
		// The cast needs the list's item component to be a GetWayItem.
		GetWayItem g = (GetWayItem) item;
		g.SetData(info[index]);
	}

	protected override void OnRemoveForm()
    {
        UIManager.Instance.RemoveUIForm("GetWayPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
    }

}
