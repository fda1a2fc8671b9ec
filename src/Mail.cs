/*
 * A popup mail window that fetches the user's mail over HTTP, lists it in a virtual FairyGUI list
 * and shows the selected mail's title, body, reward items and attachment expiry. refresh sends the
 * results to _refreshSuc, which stores the list, counts unread mail and clicks the first row so
 * _clickRenderItem fills the detail pane and sets curIndex. The claim, read and delete handlers
 * and their callbacks all index maildata with curIndex, so a row must be selected first. redTotal
 * drives the red dot on the main UI's news button and the count passed to the callback registered
 * through getMailData.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class Mail : BaseUIForm
{
    public GTextField mailTitle;
    public GComponent mailContent;
    public GButton clearBtn;
    public GButton allReceiveBtn;
    public GButton receiveBtn;
    public GButton deleteBtn;
    public GList mailList;
    public GList mailRewardItemList;

    GTextField time;
    GObject timeGroup;

    private static Mail _instance;
    /// <summary>
    /// Lazily builds one shared form in Popup mode; _clickRenderItem writes the title and body
    /// through this instance rather than through this.
    /// </summary>
    public static Mail Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Mail();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    private List<MailData> maildata;

    private int redTotal = 0;//未读数

    /// <summary>
    /// -1 means no row is selected; OnShow resets it so the automatic click on row 0 in _refreshSuc
    /// is not ignored by _onSelectItem.
    /// </summary>
    public int curIndex = -1;





    protected override void OnInit()
    {
        maildata = new List<MailData>();

        contentPane = UIPackage.CreateObject("EmailPackage", "Email").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        var Content = contentPane.GetChild("Content").asCom;
        mailTitle = Content.GetChild("mailTitle").asTextField;
        mailContent = Content.GetChild("mailContent").asCom;
        clearBtn = Content.GetChild("clear").asButton;
        allReceiveBtn = Content.GetChild("Receive").asButton;
        receiveBtn = Content.GetChild("receive").asButton;
        deleteBtn = Content.GetChild("delete").asButton;
        mailList = Content.GetChild("mailList").asList;
        mailRewardItemList = Content.GetChild("rewardItemList").asList;
        time = Content.GetChild("time").asTextField;
        timeGroup = Content.GetChild("timegroup");

        var frame = Content.GetChild("frame").asCom;
        frame.GetChild("closeButton").onClick.Set(close);

        // Virtual rows are recycled and filled by renderListItem from maildata by index, so
        // numItems must equal maildata.Count before rows render.
        mailList.SetVirtual();
        mailList.itemRenderer = renderListItem;
        mailRewardItemList.itemRenderer = renderRewardItem;

        clearBtn.onClick.Set(onDeleteBtn);
        allReceiveBtn.onClick.Set(onReceiveAllBtn);
        receiveBtn.onClick.Set(onReceiveBtn);
        deleteBtn.onClick.Set(onDeleteBtn2);
    }

    /// <summary>
    /// 删除所有邮件
    /// </summary>
    private void calllBackdeleteAllEmail(HttpConvert description)
    {
        // Shows the message without checking the response code, then refetches the whole list.
        TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(185).msg);
        refresh();
    }

    /// <summary>
    /// 一键领取所有邮件奖励
    /// </summary>
    private void callBackReceiveAllReward(HttpConvert description)
    {
        if (description.code == 0)
        {
            redTotal = 0;
            // Each mail not yet claimed is marked claimed and read; redTotal is already zero, so
            // setRead hides the news-button red dot.
            for (int i = 0; i < maildata.Count; i++)
            {
                if (maildata[i].IsReceive != 1)
                {
                    maildata[i].IsReceive = 1;
                    setRead(i);
                }
            }
            mailList.RefreshVirtualList();
            mailRewardItemList.numItems = 0;
            receiveBtn.visible = false;
            deleteBtn.visible = true;
            if (description.data != null)
            {
                // The reward panel gets a null first argument and every gift group, while a single
                // claim passes only the first group.
                UIManager.Instance.ShowUIForms("ReceiveRewardPanel", new object[]{null,(List<List<Gift>>)description.data});
            }
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(description.msg);
        }
    }

    //删除邮件
    private void calllBackDeleteMailReward(HttpConvert description)
    {
        if (description.code == 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(184).msg);
            // Removes the selected mail locally only after the server confirms success.
            maildata.RemoveAt(curIndex);
            mailList.numItems = maildata.Count;
            if (maildata.Count == 0)
            {
                _updateAllMailReward();
            }
            else
            {
                // Keeps the selection in range: with 5 mails, deleting index 4 leaves 4 mails and
                // moves curIndex to 3; deleting index 2 keeps curIndex 2, which now holds the next
                // mail.
                if(curIndex >= maildata.Count - 1)
                {
                    curIndex = maildata.Count - 1;
                }
                _clickRenderItem(curIndex);
            }

            
           
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(description.msg);
        }
    }

    //领取奖励
    private void calllBackReceiveRward(HttpConvert description)
    {
        // The server message is shown whether the claim succeeded or failed.
        TipsBox.Instance.ShowTipsBox(description.msg);

        if (description.code == 0)
        {
            maildata[curIndex].IsReceive = 1;
            mailList.RefreshVirtualList();
            mailRewardItemList.numItems = 0;
            receiveBtn.visible = false;
            deleteBtn.visible = true;
            // Takes only the first gift group, so a successful response must carry at least one.
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", new object[]{((List<List<Gift>>)description.data)[0]});
        }

    }

    //设置邮件已读
    public void calllBackReadmail(HttpConvert description)
    {
        // Returns without change if the list was emptied before the read response arrived.
        if (maildata.Count == 0 || maildata[curIndex] == null)
            return;

        // Does not check the response code; the count drops and the red dot is updated as soon as
        // any response returns.
        redTotal--;
        setRead(curIndex);
    }

    private void setRead(int i)
    {
        maildata[i].IsRead = 1;
        // The red dot stays visible while any unread mail is counted.
        MainUI.Instance.newsBtn.GetChild("red").visible = redTotal != 0;
    }

    void renderListItem(int index, GObject obj)
    {
        TabButton item = (TabButton)obj;
        // The row's click handler is _onSelectItem, which is how the user's selection reaches
        // _clickRenderItem.
        item.setItem(index, maildata[index], _onSelectItem);
        item.setRed(maildata[index].IsRead == 0);
        item.setTime(maildata[index].SendTime);
    }

    private void _onSelectItem(int i)
    {
        if (i == curIndex)
            return;

        _clickRenderItem(i);
    }

    private void _clickRenderItem(int index)
    {
        Instance.mailTitle.text = maildata[index].ESubTitle;
        Instance.mailContent.GetChild("text").text = maildata[index].EContent;

        // Counts the reward slots to show, only for unclaimed mail: with item1 and item2 set and
        // item3 zero, total is 2; renderRewardItem then fills slots by position from item1, item2,
        // item3.
        int total = 0;


        if (maildata[index].IsReceive != 1)
        {
            if (maildata[index].item1 != 0)
                total++;
            if (maildata[index].item2 != 0)
                total++;
            if (maildata[index].item3 != 0)
                total++;
        }

        // Set before the read request so calllBackReadmail marks this mail when its response
        // returns.
        curIndex = index;


        // Only unread mail sends a read request, which is what keeps redTotal from being
        // decremented for mail already read.
        if (maildata[index].IsRead == 0)
            Singleton<HttpHelper>.Instance.requestReadOrDeleteMailReward<HttpMsg>("InterfaceQpApi/getMsgReadAndDel.aspx",
                calllBackReadmail, MainUI.LoginMsg.dwUserID.ToString(), maildata[index].EId.ToString(), maildata[index].IsReceive.ToString(), "read");

        timeGroup.visible = maildata[index].EnclosureEndTime != string.Empty;
        time.text = maildata[index].EnclosureEndTime;

        // An attachment whose end time has passed can only be deleted; otherwise claim shows only
        // for an unclaimed mail with an attachment and delete shows in every other case, so
        // exactly one of the two buttons is visible.
        if (maildata[index].EnclosureEndTime != string.Empty && DateTime.Compare(DateTime.Parse(maildata[index].EnclosureEndTime), DateTime.Now) < 0)
        {
            receiveBtn.visible = false;
            deleteBtn.visible = true;
        }
        else
        {
            receiveBtn.visible = maildata[index].IsReceive == 0 && maildata[index].IsEnclosure != 0;
            deleteBtn.visible = maildata[index].IsReceive != 0 || maildata[index].IsEnclosure == 0;
        }

        // Set last because it renders reward slots that read curIndex.
        mailRewardItemList.numItems = total;

    }

    void renderRewardItem(int index, GObject obj)
    {
        BagItem the = (BagItem)obj;
        if (index == 0)
        {
            the.SetItem(index, maildata[curIndex].total1, maildata[curIndex].item1, null);
        }
        else if (index == 1)
        {
            the.SetItem(index, maildata[curIndex].total2, maildata[curIndex].item2, null);
        }
        else
        {
            the.SetItem(index, maildata[curIndex].total3, maildata[curIndex].item3, null);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        curIndex = -1;
        refresh();
    }


    public void refresh()
    {
        Singleton<HttpHelper>.Instance.requestUserSign<List<MailData>>("InterfaceQpApi/getemailInfo.aspx",
            _refreshSuc, MainUI.LoginMsg.dwUserID);
    }

    /// <summary>
    /// Same request and callback as refresh, sent through the async variant.
    /// </summary>
    public void refreshAsync()
    {
        Singleton<HttpHelper>.Instance.requestUserSignAsync<List<MailData>>("InterfaceQpApi/getemailInfo.aspx",
            _refreshSuc, MainUI.LoginMsg.dwUserID);
    }

    private Action<int> _getMaillDataCallBack;
    /// <summary>
    /// One callback slot; a new registration replaces the previous one, and it receives the unread
    /// count or 0.
    /// </summary>
    public void getMailData(Action<int> _getMailCallBack)
    {
        _getMaillDataCallBack = _getMailCallBack;
    }

    void _updateAllMailReward()
    {
        // mailList is only assigned in OnInit, so before the form is built this only reports 0 to
        // the callback.
        if (mailList == null)
        {
            if (_getMaillDataCallBack != null)
                _getMaillDataCallBack(0);
            return;
        }
        mailTitle.text = LoadTables.GetInstance().GetValue<Game_StringTable>(12).msg;
        mailContent.GetChild("text").text = LoadTables.GetInstance().GetValue<Game_StringTable>(12).msg;
        mailList.numItems = 0;
        mailRewardItemList.numItems = 0;
        redTotal = 0;
        maildata.Clear();
        receiveBtn.visible = false;
        deleteBtn.visible = false;
        timeGroup.visible = false;
        if (_getMaillDataCallBack != null)
            _getMaillDataCallBack(0);
    }

    void _refreshSuc(HttpConvert description)
    {
        redTotal = 0;
        // A null response or missing data is treated as an empty mailbox.
        if (description == null || description.data == null)
        {
            _updateAllMailReward();
            return;
        }
        maildata = (List<MailData>)description.data;
        // When the form is not built, the list is stored and unread mail is still counted and
        // reported.
        if (mailList != null)
        {
            if (maildata.Count == 0)
            {
                _updateAllMailReward();
                return;
            }
            mailList.numItems = maildata.Count;
            // Scrolls to the top so row 0 exists as a child, then clicks it to open the first mail
            // through _onSelectItem.
            mailList.ScrollToView(0);
            ((TabButton)mailList.GetChildAt(0)).Click();
        }

        for (int i = 0; i < maildata.Count; i++)
        {
            if (maildata[i].IsRead == 0)
            {
                redTotal++;
            }
        }
        if (_getMaillDataCallBack != null)
            _getMaillDataCallBack(redTotal);
    }

    protected override void OnRelease()
    {
        UIManager.Instance.RemoveUIForm("Mail");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("Mail");
    }

    //一键删除所有邮件
    void onDeleteBtn()
    {
        // Empty or missing list sends no request.
        if (maildata == null || maildata.Count == 0)
            return;
        Singleton<HttpHelper>.Instance.requestUserSign<string>("InterfaceQpApi/DeleteAllMsg.aspx",
            calllBackdeleteAllEmail, MainUI.LoginMsg.dwUserID);
    }

    //一键领取
    void onReceiveAllBtn()
    {
        if (maildata == null || maildata.Count == 0)
            return;
        // Uses the time-signed request; the result arrives as gift groups for the reward panel.
        Singleton<HttpHelper>.Instance.requestUserTimeSign<List<List<Gift>>>("InterfaceQpApi/Msg_OneClickReceive.aspx",
            callBackReceiveAllReward, MainUI.LoginMsg.dwUserID);
    }

    void onReceiveBtn()
    {
        if (maildata == null || maildata.Count == 0)
            return;

        // Same expiry test as the detail pane; expired attachments show string-table message 160
        // and send no request.
        if (maildata[curIndex].EnclosureEndTime != string.Empty && DateTime.Compare(DateTime.Parse(maildata[curIndex].EnclosureEndTime), DateTime.Now) < 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(160).msg);
            return;
        }

        Singleton<HttpHelper>.Instance.requestReceiveMailReward<List<List<Gift>>>("InterfaceQpApi/ReceiveReward.aspx",
            calllBackReceiveRward, MainUI.LoginMsg.dwUserID.ToString(), maildata[curIndex].EId.ToString());
    }

    void onDeleteBtn2()
    {
        if (maildata == null || maildata.Count == 0)
            return;

        // Uses the same endpoint as marking read, with "delete" as the action and the mail's claim
        // state passed along.
        Singleton<HttpHelper>.Instance.requestReadOrDeleteMailReward<string>("InterfaceQpApi/getMsgReadAndDel.aspx",
            calllBackDeleteMailReward, MainUI.LoginMsg.dwUserID.ToString(), maildata[curIndex].EId.ToString(), maildata[curIndex].IsReceive.ToString(), "delete");

      
    }
}
