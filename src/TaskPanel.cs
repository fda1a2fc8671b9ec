/*
 * Two-tab popup singleton for tasks and achievements sharing one list. OnAddForm clears the list,
 * passes the first tab to UIUtility.ClickButton and requests both lists to set each tab's red dot.
 * ClickBtn empties the list and requests the chosen list. ShowData and ShowData2 update that tab's
 * dot, record which source is current, sort the entries and size the list. The list renders
 * through ListRender into TaskItem rows.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;


public class TaskPanel : BaseUIForm
{
	GList list;
	GList tabList;
	List<TaskInfo> taskInfos;
	List<TaskInfo> achievementInfos;
	private int tab;
	public static TaskPanel _instance;
	public static TaskPanel Instance
	{
		get
		{
			if (_instance == null )
			{
				_instance = new TaskPanel();
				_instance.FormMode = UIFormMode.Popup;
			}
			return _instance;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("TaskPackage", "task").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		GComponent childPane = contentPane.GetChild("Content").asCom;
		
		list = childPane.GetChild("ItemList").asList;
		tabList = childPane.GetChild("table_list").asList;
		childPane.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() => close());
		
		list.itemRenderer = ListRender;
		tabList.itemRenderer = TabRender;
		tabList.numItems = 2;
		
	}

	protected override void OnAddForm()
	{
		base.OnAddForm();
		// Emptied first so rows from a previous opening don't show before data arrives.
		list.numItems = 0;
		
		UIUtility.Instance.ClickButton((TitleItem) tabList.GetChildAt(0));
		Singleton<HttpHelper>.Instance.requestUIDTimeAsync<TaskData>("InterfaceQpApi/Task/TaskGetList.aspx", _requestCallFunction: TaskJudge, MainUI.LoginMsg.dwUserID.ToString()); //刷新任务红点
		Singleton<HttpHelper>.Instance.requestUIDTimeAsync<TaskData>("InterfaceQpApi/Task/TaskAchievementList.aspx", _requestCallFunction: AchievementJudge, MainUI.LoginMsg.dwUserID.ToString());//刷新成就红点
	}
	
	
	private void TaskJudge(HttpConvert call) //任务红点
	{
		if (call.code == 0 && call.code == 0)
		{
			var tasksData = call.data as TaskData;
			List<TaskInfo>taskInfos = tasksData.List;
			for (int i = 0; i < taskInfos.Count; i++)
			{
				// The dot shows when any entry is finished but not received; the loop stops at the
				// first one. A nonzero code leaves the dot as it was.
				if (taskInfos[i].Finished == "Y" && taskInfos[i].Received == "N")
				{
					tabList.GetChildAt(0).asCom.GetChild("red").visible=true;
					return;
				}
			}
				tabList.GetChildAt(0).asCom.GetChild("red").visible=false;
		}
	}
	
	private void AchievementJudge(HttpConvert call)//成就红点
		
	{
		if (call.code == 0)
		{
			var tasksData = call.data as TaskData;
			List<TaskInfo>taskInfos = tasksData.List;
			for (int i = 0; i < taskInfos.Count; i++)
			{
				if (taskInfos[i].Finished == "Y" && taskInfos[i].Received == "N")
				{
					tabList.GetChildAt(1).asCom.GetChild("red").visible=true;
					return;
				}
			}
			tabList.GetChildAt(1).asCom.GetChild("red").visible=false;
		}
	}
	
	
	
	void TabRender(int index, GObject obj)
	{
		TitleItem item=(TitleItem) obj;
		// Tab labels come from consecutive strings: index 0 uses 175, index 1 uses 176.
		item.setItem(index,LoadTables.GetInstance().GetValue<Game_StringTable>(175+index).msg,(num)=>ClickBtn(num));
	}

	public void RefreshTask()
	{
		Singleton<HttpHelper>.Instance.requestUIDTimeAsync<TaskData>("InterfaceQpApi/Task/TaskGetList.aspx", _requestCallFunction: ShowData, MainUI.LoginMsg.dwUserID.ToString());
	}

	public void RefreshAchievement()
	{
		Singleton<HttpHelper>.Instance.requestUIDTimeAsync<TaskData>("InterfaceQpApi/Task/TaskAchievementList.aspx", _requestCallFunction: ShowData2, MainUI.LoginMsg.dwUserID.ToString());
	}
	
	private void ShowData(HttpConvert call)
	{
		TaskJudge(call);
		if (call.code == 0)
		{
			tab = 0;
			var tasksData = call.data as TaskData;
			taskInfos = tasksData.List;
			// Received ascending puts "N" before "Y", then Finished descending puts "Y" first.
			// Example: A (Finished Y, Received N), B (N, N), C (Y, Y) sort as A, B, C.
			taskInfos = taskInfos.OrderBy(taskInfo => taskInfo.Received).ThenByDescending(taskInfo => taskInfo.Finished).ToList();
			list.numItems = taskInfos.Count;

		}
	}
	private void ShowData2(HttpConvert call)
	{
		AchievementJudge(call);
		if (call.code == 0)
		{
			// tab changes only when a response arrives, so ListRender reads whichever list was
			// received last.
			tab = 1;
			var tasksData = call.data as TaskData;
			achievementInfos = tasksData.List;
			achievementInfos = achievementInfos.OrderBy(taskInfo => taskInfo.Received).ThenByDescending(taskInfo => taskInfo.Finished).ToList();
			list.numItems = achievementInfos.Count;

		}
	}

	private void ListRender(int index, GObject item)
	{
		TaskItem it=(TaskItem) item;
		// Rows get kind 1 for tasks and 2 for achievements, which TaskItem sends with the reward
		// request.
		it.SetItem(tab==0?1:2, tab == 0 ? taskInfos[index] : achievementInfos[index]);
	}

	protected override void OnRemoveForm()
	{
		UIManager.Instance.RemoveUIForm("TaskPanel");
	}

	private void close()
	{
		UIManager.Instance.CloseOrReturnUIForms("TaskPanel");
	}

	void ClickBtn(int tab)
	{
		// Cleared so the other tab's rows aren't shown while the request is pending.
		list.numItems = 0;
		if(tab == 0)
		{
			RefreshTask();
		}
		else
		{
			RefreshAchievement();
		}
	}
}
