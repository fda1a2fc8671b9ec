/*
 * Row of TaskPanel's list for one task or achievement. SetItem stores the entry and its kind (1
 * task, 2 achievement). It renders the gifts, the description and progress capped at the target,
 * and shows one of three buttons by state. "go" jumps to the task's module. "receive" requests the
 * reward; on success it updates the row, opens ReceiveRewardPanel and refreshes the matching
 * TaskPanel list and the main red points.
 */
using FairyGUI;
using FairyGUI.Utils;

public class TaskItem : GComponent
{
	GTextField content;
	GProgressBar bar;
	public GButton finishBtn;
	public GButton goBtn;
	public GButton receiveBtn;
	
	private GList list;
	private TaskInfo info;
	private int type;
	
	public TaskItem()
	{
		  
	}

	public override void ConstructFromXML(XML xml)
	{
		content=GetChild("playerName").asTextField;
		bar=GetChild("progressBar").asProgress;
		finishBtn=GetChild("finish").asButton;
		goBtn=GetChild("go").asButton;
		receiveBtn=GetChild("take_prize").asButton;
		
		list=GetChild("prizelist").asList;
		list.itemRenderer=ListRender;
		
		goBtn.onClick.Set(()=>go());
		receiveBtn.onClick.Set(()=>receive());
		

	}

	public void SetItem(int tab,TaskInfo taskInfo)
	{
		info=taskInfo;
		type=tab;
		// info is assigned first because setting numItems makes the list call ListRender, which
		// reads info.Gift.
		list.numItems = taskInfo.Gift.Count;
		content.text=taskInfo.Desc;
		// Progress is capped, e.g. CurrNum 12 with TargetNum 10 shows a full 10/10 bar.
		if(taskInfo.CurrNum>taskInfo.TargetNum)
			bar.value=taskInfo.TargetNum;
		else
			bar.value=taskInfo.CurrNum;
		bar.max=taskInfo.TargetNum;
		
		// Finished "N" shows "go"; finished but Received "N" shows "receive"; anything else shows
		// the finished marker. Any value other than "N" counts as set.
		if(taskInfo.Finished=="N")
		{
			finishBtn.visible=false;
			goBtn.visible=true;
			receiveBtn.visible=false;
		}
		else if(taskInfo.Received=="N")
		{
			finishBtn.visible=false;
			goBtn.visible=false;
			receiveBtn.visible=true;
		}
		else
		{
			finishBtn.visible=true;
			goBtn.visible=false;
			receiveBtn.visible=false;
		}
		
	}
	
	
	void go()
	{
		
		UIUtility.Instance.Go((int)info.ModuleName,0);
		
	}
	void receive()
	{
		Singleton<HttpHelper>.Instance.requestReceiveTaskReward<string>("InterfaceQpApi/Task/TaskReceiveAward.aspx", _requestCallFunction: delegate(HttpConvert call)
		{
			if (call.code == 0)
			{
				// The row is updated locally so it is correct before the refreshed list arrives.
				info.Received="Y";
				finishBtn.visible=true;
				goBtn.visible=false;
				receiveBtn.visible=false;
				
				UIManager.Instance.ShowUIForms("ReceiveRewardPanel", info.Gift);
				if(type==2)  //成就
				{
					TaskPanel.Instance.RefreshAchievement();
				}
				else      //任务
				{
					TaskPanel.Instance.RefreshTask();
				}
            	MainUI.Instance.RefreshRedPoint();
			}
			else
				TipsBox.Instance.ShowTipsBox(call.msg);
			
	
		}, MainUI.LoginMsg.dwUserID.ToString(), info.TaskID, type.ToString());

	}

	void ListRender(int index, GObject item)
	{
		PropTable prop=LoadTables.GetInstance().GetValue<PropTable>(info.Gift[index].GiftID);
		item.asCom.GetChild("prizeIcon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
		item.asCom.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
		// A count of 1 is left blank.
		item.asCom.GetChild("count").asTextField.text = info.Gift[index].GiftNOD == 1 ? string.Empty : info.Gift[index].GiftNOD.ToString();
		item.onClick.Set(()=>
	 		{
		 		TipsBox.Instance.ShowItemTipsPanel(prop);
	 		});
		
	}
}
