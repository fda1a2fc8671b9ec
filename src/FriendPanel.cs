/*
 * Runs a popup friends panel built from a FairyGUI package, with two tabs: the friend list and the
 * incoming friend-request list. OnInit finds the controls and wires the buttons and virtual list
 * renderers, and OnOpen clicks the first tab, whose handler shows that page and fetches its data
 * over HTTP. The HTTP callbacks store the results in mFriendList or mJsqList and set numItems, so
 * the virtual lists call the render methods, which index into those stored lists. The request
 * callback also sets the red dots on the main UI friend button and on the second tab.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendPanel : BaseUIForm
{
    private GList myFriendsList;
    private GList jsqList;

    private GButton addBtn;
    private GButton deleteBtn;
    private GButton clearBtn;
    private GList tabList;

    private GObject myFriendsPages;
    private GObject jsqPages;

    private List<FriendData> mFriendList;
    private List<FriendData> mJsqList;

    private static FriendPanel _instance;
    /// <summary>
    /// Created on first access and set to popup mode; later accesses return that same object.
    /// </summary>
    public static FriendPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FriendPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.contentPane = UIPackage.CreateObject("FriendsPackage", "friends").asCom;
        UIUtility.Instance.SetUISize(this.contentPane);

        GComponent con = contentPane.GetChild("Content").asCom;
        myFriendsPages = con.GetChild("myFriends");
        jsqPages = con.GetChild("jishou_all");

        myFriendsList = myFriendsPages.asCom.GetChild("ItemList").asList;
        jsqList = jsqPages.asCom.GetChild("ItemList").asList;

        addBtn = myFriendsPages.asCom.GetChild("addBtn").asButton;
        deleteBtn = myFriendsPages.asCom.GetChild("deleteBtn").asButton;
        clearBtn = jsqPages.asCom.GetChild("clearBtn").asButton;

        tabList = con.GetChild("table_list").asList;

        GObject frame = con.GetChild("frame");
        GComponent nav = frame.asCom;
        nav.GetChild("closeButton").onClick.Set(close);

        myFriendsList.itemRenderer = FriendsListRender;
        // A virtual list creates only the visible rows and reuses them, so the renderers must read
        // from the stored lists by index.
        myFriendsList.SetVirtual();
        jsqList.itemRenderer = jsqListRender;
        jsqList.SetVirtual();

        addBtn.onClick.Set(addFriend);
        deleteBtn.onClick.Set(deleteFriend);
        clearBtn.onClick.Set(clearReq);

        tabList.itemRenderer = tabListRender;
        // Setting two items makes tabListRender run for indexes 0 and 1, which titles the tabs
        // from strings 156 and 157 and hooks up tabListChanged.
        tabList.numItems = 2;
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        (tabList.GetChildAt(0) as TitleItem).Click();
        // Both branches end with every created friend row getting false; the first branch also
        // resets the button title to string 151.
        if (deleteBtn.title == LoadTables.GetInstance().GetValue<Game_StringTable>(152).msg)     //删除模式中 就退出
            deleteFriend();
        else
            deleteFriend(false);

        GComponent jsqtab = tabList.GetChildAt(1).asCom;
        // The request tab's dot is taken from MainUI when the panel opens, before any request list
        // is fetched.
        jsqtab.GetChild("red").visible = MainUI.isShowRedPointAt(1);
    }

    private void tabListRender(int index, GObject item)
    {
        TitleItem title = item as TitleItem;

        int id = index == 0 ? 156 : 157;

        title.setItem(index, LoadTables.GetInstance().GetValue<Game_StringTable>(id).msg, tabListChanged);
    }

    private void addFriend()
    {
        UIManager.Instance.ShowUIForms("SearchFriendPanel");
    }

    private void deleteFriend()
    {
        // Example: if the title is string 151, bol is true, the title becomes 152 and rows get
        // true; pressing again finds a title other than 151, so it goes back to 151 and rows get
        // false.
        bool bol = deleteBtn.title == LoadTables.GetInstance().GetValue<Game_StringTable>(151).msg;
        if (bol)
            deleteBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(152).msg;
        else
            deleteBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(151).msg;

        deleteFriend(bol);
    }

    private void deleteFriend(bool del)
    {
        // GetChildren returns only the rows the virtual list has created, so only those rows
        // receive the flag.
        foreach (GObject item in myFriendsList.GetChildren())
        {
            (item as FriendItem).DeteleFriend(del);
        }
    }

    private void clearReq()
    {
        // Every request is refused, not only the rows the virtual list has rendered.
        if (mJsqList == null)
        {
            return;
        }
        foreach (FriendData data in mJsqList)
        {
            // mJsqList itself is left unchanged by this loop.
            AddFriendItem.handleFriend(data.FID, "0");
        }
    }

    public void RefreshFriendList()
    {
        // The current user's ID is sent, and the callback replaces mFriendList.
        Singleton<HttpHelper>.Instance.requestUID<List<FriendData>>("InterfaceQpApi/Friend/GetFriendList.aspx", (arg) =>
        {
            RefreshFriendCallback(arg);
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    public void RefreshAddList()
    {
        Singleton<HttpHelper>.Instance.requestSearchFriend<List<FriendData>>("InterfaceQpApi/Friend/GetNewFriendApplicationList.aspx",
        (arg) =>
        {
            RefreshAddListCallback(arg);
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), string.Empty });
    }

    public void RefreshAddListAsync()
    {
        // Same endpoint and arguments as RefreshAddList, through the async request call; both end
        // in RefreshAddListCallback.
        Singleton<HttpHelper>.Instance.requestSearchFriendAsync<List<FriendData>>("InterfaceQpApi/Friend/GetNewFriendApplicationList.aspx",
        (arg) =>
        {
            RefreshAddListCallback(arg);
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), string.Empty });
    }

    void RefreshFriendCallback(HttpConvert arg)
    {
        mFriendList = (List<FriendData>)arg.data;
        if (mFriendList != null)
        {
            // Null data counts as no friends; setting numItems re-renders the visible rows.
            myFriendsList.numItems = mFriendList.Count;
        }
        else
        {
            //没有好友
            myFriendsList.numItems = 0;
        }
    }

    void FriendsListRender(int index, GObject item)
    {
        FriendItem friend = item as FriendItem;
        // The index stays in range because numItems was set from this list's Count.
        friend.SetData(mFriendList[index]);
    }

    void RefreshAddListCallback(HttpConvert arg)
    {
        mJsqList = (List<FriendData>)arg.data;
        int count = 0;
        if (mJsqList != null)
        {
            count = mJsqList.Count;
        }
        else
        {
            count = 0;
        }
        // Example: three requests show the dots, while zero or null data hides them.
        MainUI.Instance.friendBtn.GetChild("red").visible = count > 0;
        // tabList and jsqList stay null until OnInit runs, so these checks let the callback still
        // update the main button before the panel's view exists.
        if (tabList != null)
        {
            GComponent tab = tabList.GetChildAt(1).asCom;
            tab.GetChild("red").visible = count > 0;
        }
        if (jsqList != null)
            jsqList.numItems = count;
    }

    void jsqListRender(int index, GObject item)
    {
        AddFriendItem addItem = item as AddFriendItem;
        addItem.SetData(mJsqList[index]);
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("FriendPanel");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("FriendPanel");
    }

    void tabListChanged(int index)
    {
        // Each tab switch refetches its list, so the page shows fresh server data every time it is
        // selected.
        myFriendsPages.visible = index == 0;
        jsqPages.visible = index == 1;
        if (index == 0)
        {
            RefreshFriendList();
        }
        else if (index == 1)
        {
            RefreshAddList();
        }
    }

}
