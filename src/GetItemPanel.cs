/*
 * Popup singleton listing the props whose ids arrive as a List<int> in the first SetData argument.
 * OnInit builds the "tips_fallgoods" layout and a virtual list. OnAddForm reads itemIds, so
 * SetData must come before the form is added. Sizing the list makes it call ListRender per row,
 * which looks up the PropTable entry for its icon and quality frame. Clicking a row opens the item
 * tips.
 */
using System.Collections.Generic;
using FairyGUI;
/// <summary>
/// 抽屉挂机获得道具界面
/// </summary>
public class GetItemPanel : BaseUIForm
{

    GList list;

    List<int> itemIds;

    private static GetItemPanel _instance;

    public static GetItemPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetItemPanel();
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
            itemIds = (List<int>) arvgs[0];
        }
    }

    protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("TipsPackage", "tips_fallgoods").asCom;
		UIUtility.Instance.SetUISize(contentPane);
        GComponent childPane = contentPane.GetChild("Content").asCom;
        list = childPane.GetChild("item_getway").asList;
        childPane.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() => close());
         list.itemRenderer = ListRender;
        // Virtual list: rows are recycled, so ListRender sets every field each time, and
        // onClick.Set replaces the handler left from the row's previous item.
        list.SetVirtual();
	}

     protected override void OnAddForm()
	{
		base.OnAddForm();
        list.numItems = itemIds.Count;
	}

    protected override void OnRemoveForm()
    {
        UIManager.Instance.RemoveUIForm("GetItemPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GetItemPanel");
    }

    void ListRender(int index, GObject item)
    {
        PropTable prop=LoadTables.GetInstance().GetValue<PropTable>(itemIds[index]);
        item.asCom.GetChild("Count").visible = false;
         item.asCom.GetChild("ItemIcon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        // Quality picks the frame sprite, e.g. Quality 3 loads pz_box3.
        item.asCom.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
        item.onClick.Set(()=>
        {
            TipsBox.Instance.ShowItemTipsPanel(prop);
        });

    }

}
