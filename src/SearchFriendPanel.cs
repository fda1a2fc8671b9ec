/*
 * Friend search popup. Each opening clears the input and the results. The search button sends the
 * player's id and the trimmed input, and the reply replaces results, which the list renders row by
 * row. Each row's add button sends a friend application for that row's player and shows the
 * server's message.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 查找好友：按昵称或ID搜索玩家，对搜索结果发送好友申请。
/// </summary>
public class SearchFriendPanel : BaseUIForm
{
    private GTextInput input;
    private GButton searchBtn;
    private GList resultList;
    private List<FriendData> results;

    private static SearchFriendPanel _instance;
    public static SearchFriendPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SearchFriendPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("FriendsPackage", "tips_search").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        input = content.GetChild("SearchInput").asTextInput;
        searchBtn = content.GetChild("SearchBtn").asButton;
        resultList = content.GetChild("ItemList").asList;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        searchBtn.onClick.Set(search);
        resultList.itemRenderer = ResultRender;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Reset on every opening so that an earlier search does not show again.
        input.text = string.Empty;
        resultList.numItems = 0;
    }

    private void search()
    {
        Singleton<HttpHelper>.Instance.requestSearchFriend<List<FriendData>>("InterfaceQpApi/Friend/SearchFriend.aspx", searchCallback,
            new string[] { MainUI.LoginMsg.dwUserID.ToString(), input.text.Trim() });
    }

    private void searchCallback(HttpConvert http)
    {
        // A failed request clears results, so the list shows no rows.
        results = http.code == 0 ? (List<FriendData>)http.data : null;
        resultList.numItems = results == null ? 0 : results.Count;
        if (results == null || results.Count == 0)
        {
            // A successful but empty search shows string 154 from the string table; a failure
            // shows the server message.
            TipsBox.Instance.ShowTipsBox(http.code == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(154).msg : http.msg);
        }
    }

    private void ResultRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        FriendData data = results[index];
        UIUtility.Instance.GetFaceIcon(data.FaceID, item.GetChild("playerIcon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader);
        item.GetChild("playerName").text = data.FNickname;
        // Gender 0 shows the female icon; any other value shows the male icon.
        item.GetChild("icon_sex").asLoader.url = data.Gender == 0 ? "ui://HuluUi/sex_woman" : "ui://HuluUi/sex_man";
        // The lambda captures this row's data, so each add button applies for its own player. Set
        // replaces the previous handler when a row item is reused.
        item.GetChild("add").asButton.onClick.Set(() =>
        {
            Singleton<HttpHelper>.Instance.requestSendFriendApplication<string>("InterfaceQpApi/Friend/SetFriendApplication.aspx",
                (HttpConvert a) => { TipsBox.Instance.ShowTipsBox(a.msg); },
                MainUI.LoginMsg.dwUserID.ToString(), data.FID.ToString());
        });
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("SearchFriendPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SearchFriendPanel");
    }
}
