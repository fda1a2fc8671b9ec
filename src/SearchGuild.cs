/*
 * Popup singleton for finding and joining guilds. Opening the form, searching and the change
 * button all call the same list endpoint and share httpCallback, which stores the response and its
 * CurrPageIndex and resizes the virtual list of GuildAdd rows. The quick-join button sends a join
 * request and opens GuildPanel on success, and the create button opens CreateGuild.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class SearchGuild : BaseUIForm{

	GList list;
	GButton quickBtn;
	GButton createBtn;
	GButton changeBtn;
	GTextInput input;
	GButton searchBtn;
	GButton closeBtn;

	private static SearchGuild _instance;

	private CuildSearchData data;
	private int  currPageIndex;

	public static SearchGuild Instance{
		get{
			if(_instance == null){
				_instance = new SearchGuild();
				_instance.FormMode = UIFormMode.Popup;
			}
			return _instance;
		}
	}



	protected override void OnInit(){
		base.OnInit();
		contentPane = UIPackage.CreateObject("ClubPackage", "SearchGuild").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		GComponent com = contentPane.GetChild ("Content").asCom;
		list = com.GetChild ("GuildList").asList;
		quickBtn = com.GetChild ("QuickAdd").asButton;
		createBtn = com.GetChild ("CreateGuild").asButton;
		changeBtn = com.GetChild ("Change").asButton;
		input = com.GetChild ("SearchInput").asTextInput;
		searchBtn = com.GetChild ("SearchBtn").asButton;
		closeBtn = com.GetChild ("frame").asCom.GetChild ("closeButton").asButton;
		quickBtn.onClick.Set (quickClick);
		changeBtn.onClick.Set (change);
		createBtn.onClick.Set (createClick);
		searchBtn.onClick.Set (search);
		closeBtn.onClick.Set (close);
		list.itemRenderer = listRender;
		list.SetVirtual ();
	}

	protected override void OnOpen ()
	{
		base.OnOpen ();
		// Clearing the input also keeps httpCallback from showing the no-result tip for the
		// opening request.
		input.text = string.Empty;
		Singleton<HttpHelper>.Instance.requestGetGuildSerachList<CuildSearchData> ("InterfaceQpApi/Society/SocietySearchList.aspx", httpCallback, 
			new string[]{ MainUI.LoginMsg.dwUserID.ToString(),string.Empty,"0","10","1"});
	}

	//请求完成后设置列表
	private void httpCallback(HttpConvert http){
		data = (CuildSearchData)http.data;
		// currPageIndex is taken from the server rather than counted locally, and change passes it
		// back on its next request.
		currPageIndex = data.CurrPageIndex;
		list.numItems = data.List.Count;
		// The check reads the input box as it is now, so a change request that returns no guilds
		// also shows tip 97 if text is still typed.
		if (input.text != string.Empty && data.List.Count == 0)
			TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance ().GetValue<Game_StringTable> (97).msg);
	}

	//列表渲染更新
	private void listRender(int index,GObject obj){
		GuildAdd guildAdd = (GuildAdd)obj;
		guildAdd.setItem (data.List[index]);
	}


	#region 输入框搜索
	private void search(){
		// Differs from the opening request only in sending the typed text and "0" as the last
		// argument.
		Singleton<HttpHelper>.Instance.requestGetGuildSerachList<CuildSearchData> ("InterfaceQpApi/Society/SocietySearchList.aspx", httpCallback, 
			new string[]{MainUI.LoginMsg.dwUserID.ToString(),input.text,"0","10","0"});
	}
	#endregion

	#region 创建公会
	private void createClick(){
		UIManager.Instance.ShowUIForms ("CreateGuild");
	}
	#endregion

	#region 换一换
	private void change(){
		// Sends back the page index from the last response, with an empty search text.
		Singleton<HttpHelper>.Instance.requestGetGuildSerachList<CuildSearchData> ("InterfaceQpApi/Society/SocietySearchList.aspx", httpCallback, 
			new string[]{MainUI.LoginMsg.dwUserID.ToString(),string.Empty,currPageIndex.ToString(),"10","1"});
	}
	#endregion

	#region 快速加入
	private void quickClick(){
		Singleton<HttpHelper>.Instance.requestJoinGuild<string> ("InterfaceQpApi/Society/SocietyJoinApply.aspx", quickHttp, 
			new string[]{ MainUI.LoginMsg.dwUserID.ToString(),"1","1"});
	}

	private void quickHttp(HttpConvert http){
		// isJoinGuild is set only on code 0, but the server message is shown whatever the outcome.
		if (http.code == 0) {
			MainUI.Instance.isJoinGuild = true;
			UIManager.Instance.ShowUIForms("GuildPanel");
		}
		TipsBox.Instance.ShowTipsBox (http.msg);
	}
	#endregion

	#region 退出系列
	protected override void OnClose ()
	{
		UIManager.Instance.RemoveUIForm("SearchGuild");
	}

	private void close(){
		UIManager.Instance.CloseOrReturnUIForms("SearchGuild");
	}
	#endregion

}


/// <summary>
/// Response of the search list endpoint. List holds the rows, and CurrPageIndex is reused by
/// change.
/// </summary>
public class CuildSearchData{
	public int TotalCount;
	public int CurrPageIndex;
	public List<CuildSearchInfo> List;
}

public class CuildSearchInfo{
	public int ID;
	public int UID;
	public string LogoId;
	public string Name;
	public string NickName;
	public int LevelId;
	public string CurrMembers;
	public int MembersNum;
	public int MembersMaxNum;
	public string Ratio;
	public string Description;
}
