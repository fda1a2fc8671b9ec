/*
 * Popup singleton showing a gift list with a title, a price and two action buttons. SetData is
 * positional: [0] List<Gift>, [1] state1, [2] state2, [3] title, [4] state3, [5] price.
 * setCallBack and setCallBackTripleGet store the actions behind the "get" and "get3" buttons.
 * OnAddForm turns the flags and price into gray states and a controller page.
 */
using System.Collections.Generic;
using FairyGUI;
/// <summary>
/// 抽屉挂机获得道具界面
/// </summary>
public class ItemDetailsPanel : BaseUIForm
{

	GList list;
	GButton button;
	GTextField content;
	GButton button2;
	GTextField num;
	Controller controller;
	List<Gift> info;
	int price;
	bool state1;
	bool state2;
	bool state3;
	string title;

	System.Action callBack;
	System.Action callBack2;

    private static ItemDetailsPanel _instance;

    public static ItemDetailsPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemDetailsPanel();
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
            info = (List<Gift>) arvgs[0];
        }
        if(arvgs.Length>1)
        state1=(bool) arvgs[1];
		if(arvgs.Length>2)
        state2=(bool) arvgs[2];
		if(arvgs.Length>3)
        title=arvgs[3].ToString();
		  if(arvgs.Length>4)
        state3=(bool) arvgs[4];
		  // Unlike the other fields, price falls back to 0 when not given, so it never carries
		  // over from an earlier opening.
		  if(arvgs.Length>5)
        price=(int) arvgs[5];
		else 
		price=0;

    }
	
	public void  setCallBack(System.Action callBack){
	this.callBack=callBack;
	}
	

	public void  setCallBackTripleGet(System.Action callBack){
	this.callBack2=callBack;
	}
	protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("TipsPackage", "tips_goods").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		GComponent childPane = contentPane.GetChild("Content").asCom;
		list=childPane.GetChild("item_getway").asList;
		button=childPane.GetChild("get").asButton;
		button2=childPane.GetChild("get3").asButton;
		num=childPane.GetChild("num").asTextField;
		controller=childPane.GetController("state");
		content=childPane.GetChild("title_tips").asTextField;
		childPane.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(() => close());
		button.onClick.Set(()=>ButtonEvent());
		button2.onClick.Set(()=> ButtonEvent2());
		contentPane.GetChild("close").onClick.Set(() => close());
		list.itemRenderer=ListRender;
	}

	protected override void OnAddForm()
	{
		base.OnAddForm();
		list.numItems = info.Count;
		num.text=price.ToString();
		// "get3" grays when state1 is false or state3 is true; "get" grays when state1 is false or
		// state2 is true.
		button2.grayed=!state1||state3;
		button.grayed=!state1||state2;
		content.text=title;
		// Example: state2 and state3 both true gives page 2. Otherwise a price of 50 gives page 1
		// and a price of 0 gives page 0.
		controller.selectedIndex=state2&&state3?2:price==0?0:1;
	}
	void ListRender(int index, GObject item)
	{
		PropTable prop=LoadTables.GetInstance().GetValue<PropTable>(info[index].GiftID);
		item.asCom.GetChild("ItemIcon").asLoader.url=string.Format("ui://HuluUi/{0}", prop.Pic);
		item.asCom.GetChild("box").asLoader.url=string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
		item.asCom.GetChild("Count").asTextField.text=info[index].GiftNOD.ToString();
		item.onClick.Set(()=>
		 { TipsBox.Instance.ShowItemTipsPanel(prop);});

	}
	
	protected override void OnRemoveForm()
        {
            UIManager.Instance.RemoveUIForm("ItemDetailsPanel");
        }

        private void close()
        {
            UIManager.Instance.CloseOrReturnUIForms("ItemDetailsPanel");
        }
	
	/// <summary>
	/// Acts only when a callback is set, then closes. It doesn't check the state flags, and
	/// callbacks stay on the singleton between openings.
	/// </summary>
	void ButtonEvent()
	{
		if(callBack!=null)
		{
			 callBack();
		     close();
		}
	}
	
	void ButtonEvent2()
	{
		if(callBack2!=null)
		{
			 callBack2();
		     close();
		}
	}
}
