/*
 * Drives the chat window, whose five tabs (indexes 0 to 4) show MainUI's all, world, room, guild
 * and per-friend message lists. The input sends text to the plaza server, except on the room
 * channel, where it goes to the game server, and a cooldown timer locks sending on every channel
 * but the friend one. clickChannel sets currentChannelIndex, decides whether input is allowed, and
 * then calls RefreshChatList. RefreshChatList points currentChannelMsg at the right list before it
 * sets the item count, because both chat lists render through RendererChatItem, which reads that
 * field. Friend chat also depends on friendList, which an HTTP reply fills, and on the friend the
 * player last clicked.
 */
using FairyGUI;
using FairyGUI.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class ChatPanel: GComponent
{
    GButton sendBtn;
    GObject emoijPanel;
    GButton emoijBtn;
    GList emoijContent;
    GTextInput ChatInput;
    GList chatContent;
    List<GButton> channelBtnList;
    GButton left;
    GButton exit;
    GObject Chatgroup;
    GTextField noInputText;
    GTextField cdtext;
    GList listFriend;
    GList chatFriend;
    /// <summary>
    /// Count of emoji cells; the icons and the "#n" codes they insert run from 1 to 25.
    /// </summary>
    const int Emoijnum = 25;
    /// <summary>
    /// Ranges from 0 to 4 and doubles as the index into channelBtnList and as wGroupID when
    /// sending.
    /// </summary>
    int currentChannelIndex = 0;
    /// <summary>
    /// The list RendererChatItem reads. It is null only on the friend channel when no friend is
    /// selected or the friend has no history.
    /// </summary>
    List<ChatMessage> currentChannelMsg;
    List<FriendData> friendList;
    /// <summary>
    /// Cooldown step counter: 0 when idle, 1 to 10 while CountDown runs.
    /// </summary>
    int num;
    /// <summary>
    /// Last text sent, kept for the duplicate-message check in SendChat.
    /// </summary>
    string chatcontent;
    DateTime cdtime;
    /// <summary>
    /// FID of the selected friend; 0 means none is selected.
    /// </summary>
    int friendId;
    /// <summary>
    /// Position of the selected friend in friendList, which clickChannel uses to read that friend's
    /// online state.
    /// </summary>
    int friendItemIndex;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        channelBtnList = new List<GButton>();
        sendBtn = GetChild("send").asButton;
        emoijPanel = GetChild("emoijPanel");
        emoijBtn = GetChild("bt_expression").asButton;
        emoijContent = GetChild("expression").asList;
        ChatInput = GetChild("input").asTextInput;
        chatContent = GetChild("chat_content").asList;
        channelBtnList.Add(GetChild("nav_allb").asButton);
        channelBtnList.Add(GetChild("nav_worldb").asButton);
        channelBtnList.Add(GetChild("nav_roomb").asButton);
        channelBtnList.Add(GetChild("nav_guildb").asButton);
        channelBtnList.Add(GetChild("nav_frendb").asButton);
        left = GetChild("jiantou").asButton;
        Chatgroup = GetChild("inputGroup");
        noInputText = GetChild("noInputText").asTextField;
        exit = GetChild("close").asButton;
        cdtext = sendBtn.GetChild("Countdown").asTextField;
        listFriend = GetChild("list_friend").asList;
        chatFriend = GetChild("chat_friend").asList;
        // Both chat lists share one renderer because only one of them is filled at a time,
        // depending on currentChannelIndex.
        chatContent.itemRenderer = RendererChatItem;
        listFriend.itemRenderer = RendererFriendItem;
        chatFriend.itemRenderer = RendererChatItem;
        // Only the channel list is virtual, so only its visible rows are created for long
        // histories.
        chatContent.SetVirtual();
        emoijContent.itemRenderer = RenderEmoij;
        emoijContent.numItems = Emoijnum;

        // Set replaces any earlier handler instead of adding another one.
        left.onClick.Set(delegate () { openOrCloseChatPanel(); });
        emoijBtn.onClick.Set(delegate () { ShowEmoijPanel(); });
        exit.onClick.Set(delegate () { ShowEmoijPanel(); });
        sendBtn.onClick.Set(delegate () { SendChat(); });

        for (int i = 0; i < channelBtnList.Count; i++)
        {
            // Copies the loop variable so each closure captures its own tab index rather than the
            // final value of i.
            int index = i;
            channelBtnList[i].onClick.Set(delegate () { clickChannel(index); });
        }
        // Simulates a click on the first tab, so the panel starts on channel 0 with its list and
        // input state already set.
        UIUtility.Instance.ClickButton(channelBtnList[0]);
        Singleton<GameEventManager>.Instance.Register<ChatMsgRedPoint>(OnChatMsgRedSHow);
    }

    void OnChatMsgRedSHow(ChatMsgRedPoint red)
    {
        // The tab being viewed gets no dot, since its messages are already on screen. The enum
        // value is used directly as the tab index, so it must match the tab order.
        if ((int)red.chatGroupID != currentChannelIndex)
        {
            channelBtnList[(int)red.chatGroupID].asCom.GetChild("red").visible = red.show;
        } 
    }

    void Handler_PetAction(HttpConvert i_Param)
    {
        TipsBox.Instance.ShowTipsBox(i_Param.msg);
    }

    /// <summary>
    /// 刷新聊天列表，发送和接收消息时调用
    /// </summary>
    public void RefreshChatList()
    {
        showFriendRed();
        switch (currentChannelIndex)
        {
            case 0:
                currentChannelMsg = MainUI.Instance.allChatMsg;
                break;
            case 1:
                currentChannelMsg = MainUI.Instance.worldChatMsg;
                break;
            case 2:
                currentChannelMsg = MainUI.Instance.roomChatMsg;
                break;
            case 3:
                currentChannelMsg = MainUI.Instance.guildChatMsg;
                break;
            case 4:                
                if (friendId != 0 && MainUI.Instance.friendChatMsg.ContainsKey(friendId))
                {
                    currentChannelMsg = MainUI.Instance.friendChatMsg[friendId];
                }
                else
                {
                    currentChannelMsg = null;
                }
                break;
        }

        // Channels 0 to 3 fill chatContent, and the friend channel fills chatFriend.
        // ScrollToView(Count - 1) brings the newest message into view.
        if (currentChannelIndex != 4)
        {
            chatContent.numItems = currentChannelMsg.Count;
            chatContent.ScrollToView(currentChannelMsg.Count - 1);
        }
        else
        {
            if(currentChannelMsg != null)
            {
                chatFriend.numItems = currentChannelMsg.Count;
                chatFriend.ScrollToView(currentChannelMsg.Count - 1);
            }
            else
            {
                // With no friend selected or no history, the friend list is emptied instead of
                // read from a null list.
                chatFriend.numItems = 0;                
            }
        }
    }

    void showFriendRed()
    {
        // When unread friend chats exist, the friend tab's dot is lit unless that tab is open. If
        // it is open, the friend list is re-rendered so RendererFriendItem can clear the selected
        // friend's entry.
        if(MainUI.Instance.friendChatRed.Count > 0)
        {
            if (currentChannelIndex != 4)
            {
                channelBtnList[4].asCom.GetChild("red").visible = true;
            }
            else
            {
               
                listFriend.numItems = friendList != null ? friendList.Count : 0;
            }
        }
    }

    public void clickCurChannel()
    {
        clickChannel(currentChannelIndex);
    }
    /// <summary>
    /// 切换聊天频道
    /// </summary>
    /// <param name="index"></param>
    void clickChannel(int index)
    {
        Debug.Log("ChatPanel clickChannel, index: " + index);
        currentChannelIndex = index;

        // Opening a tab clears its dot. For channels 1 to 3 the cleared state is also queued as a
        // ChatMsgRedPoint on the plaza queue.
        channelBtnList[currentChannelIndex].asCom.GetChild("red").visible = false;
	    if (currentChannelIndex >= 1 && currentChannelIndex <= 3)
	    {
	        Network.plazaProtoQueue.Enqueue(new ChatMsgRedPoint() { chatGroupID = (ChatGroupID)currentChannelIndex, show = false });
	    }
       
        switch (index)
        {
            // Channel 0 is read-only. Channel 2 allows input only while room entry 1 exists, and
            // channel 3 only while the player is in a guild.
            case 0:
                noInputText.visible = true;
                noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(259).msg;
                Chatgroup.visible = false;
                break;
            case 1:
                noInputText.visible = false;
                noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(260).msg;
                Chatgroup.visible = true;
                break;
            case 2:
                noInputText.visible = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1) == null;
                noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(261).msg;
                Chatgroup.visible = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1) != null;
                break;
            case 3:
                noInputText.visible = !MainUI.Instance.isJoinGuild;
                noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(262).msg;
                Chatgroup.visible = MainUI.Instance.isJoinGuild;
                break;
            case 4:
                // RefreshFriendList answers asynchronously, so the check below reads the
                // friendList from the previous reply, and friendItemIndex must still index into
                // it.
                RefreshFriendList();
                if(friendId != 0 && friendList != null && friendList[friendItemIndex].IsOnline != 0)
                {
                    noInputText.visible = false;
                    Chatgroup.visible = true;
                }
                else
                {
                    noInputText.visible = true;
                    Chatgroup.visible = false;
                    // A selected friend who is offline gets string 441; no selection gets string
                    // 439.
                    if (friendId != 0 && friendList != null && friendList[friendItemIndex].IsOnline == 0)
                    {
                        noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(441).msg;
                    }
                    else
                    {
                        noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(439).msg;
                    }
                }                
                break;
            default:
                break;
        }

        // A cooldown in progress (num from 1 to 9) re-locks the send button on non-friend tabs,
        // because the friend tab unlocks it and has no cooldown.
        if (currentChannelIndex != 4)
        {
            if (num < 10&&num!=0)
            {
                cdtext.visible = true;
                sendBtn.enabled = false;
                sendBtn.GetChild("title").visible = false;
            }
        }
        else
        {
            sendBtn.enabled = true;
            sendBtn.GetChild("title").visible = true;
            cdtext.visible = false;
        }
        RefreshChatList();
    }

    public void RefreshFriendList()
    {
        Singleton<HttpHelper>.Instance.requestUID<List<FriendData>>("InterfaceQpApi/Friend/GetFriendList.aspx", Handler_FriendList, MainUI.LoginMsg.dwUserID.ToString());
    }

    void Handler_FriendList(HttpConvert con)
    {
        // Code 0 means success. The list is sorted by IsOnline descending, so online values of 0,
        // 1, 0 become 1, 0, 0 and online friends come first.
        if(con.code == 0)
        {
            friendList = (List<FriendData>)con.data;
            if(friendList != null)
            {
                friendList.Sort(delegate (FriendData x, FriendData y) { return y.IsOnline - x.IsOnline; });
            }            
        }
        else
        {
            friendList = null;
        }
        if (friendList != null)
        {
            listFriend.numItems = friendList.Count;
        }
        else
        {
            listFriend.numItems = 0;
        }
    }

    void SendChat()
    {
        // Strips one leading markup wrapper: "<b>hi</b>" becomes "hi", a leading self-closing tag
        // is removed, an unclosed leading tag is dropped, and every "<br>" is removed.
        ChatInput.text = Regex.Replace(ChatInput.text, "^<[\\w\\W]*>([\\w\\W]*)</[\\w\\W]*>", "$1");
        ChatInput.text = Regex.Replace(ChatInput.text, "^<[\\w\\W]*/>", string.Empty);
        ChatInput.text = Regex.Replace(ChatInput.text, "^<[\\w\\W]*>([\\w\\W]*)", "$1");
        ChatInput.text = ChatInput.text.Replace("<br>", string.Empty);

        //去除空格得到空字符串则不发
        var str = ChatInput.text.Replace(" ", string.Empty);
        if(str == string.Empty)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(264).msg);
            return;
        }

        //防止发送重复内容
        if(chatcontent == ChatInput.text)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(263).msg);
            return;
        }
        // Shielded words are converted before sending, and the converted text is what gets stored
        // in chatcontent.
        ChatInput.text = UIUtility.Instance.ConvertShieldedWord(ChatInput.text);
        if (currentChannelIndex != 2)//捕鱼频道消息由游戏服发送。
        {
            Network.PlazaNetwork.SendNetWorkMessage(
            new CMD_GP_SendChatMsg()
            {
                wGroupID = (ushort)currentChannelIndex,
                dwTargetUserID = (uint)(currentChannelIndex == 4 ? friendId : 0),
                szChatContent = QYUtility.DefaultEncoding.GetBytes(ChatInput.text + '\0')
            });
        }
        else
        {
            // The game-server message gives its length in wChatLength, while the plaza message
            // ends with '\0'. This branch reads room entry 1, which clickChannel only allows input
            // for when that entry exists.
            var data = QYUtility.DefaultEncoding.GetBytes(ChatInput.text);
            Network.FishNetwork.SendNetWorkMessage(
            new CMD_GF_UserChat()
            {
                wChatLength = (ushort)data.Length,
                dwSendUserID = MainUI.LoginMsg.dwUserID,
                dwGroupID = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1).GroupID,
                szChatMessage = data,
            });
        }

        chatcontent = ChatInput.text;
        ChatInput.text = string.Empty;
        // Starts the cooldown. CountDown runs every frame from cdtime until num reaches 10.
        if (currentChannelIndex != 4)
        {
            cdtext.visible = true;
            sendBtn.enabled = false;
            sendBtn.GetChild("title").visible = false;
            cdtime = DateTime.Now;
            Timers.inst.AddUpdate(CountDown);
        }
        else
        {
            sendBtn.enabled = true;
            sendBtn.GetChild("title").visible = true;
            cdtext.visible = false;
        }
    }

    void CountDown(object obj)
    {
       // Each step waits until the elapsed seconds reach num. At 0 s the label shows 10 and num
       // becomes 1, at 1 s it shows 9, and so on to 1 at 9 s. At 10 s num is 10, so the button is
       // unlocked, num is reset and the update is removed.
       if((DateTime.Now - cdtime).Seconds < num)
        {
            return;
        }
        if (num >= 10)
        {
            num = 0;
            sendBtn.enabled = true;
            sendBtn.GetChild("title").visible = true;
            cdtext.visible = false;
            Timers.inst.Remove(CountDown);
            return;
        }
        cdtext.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(82).msg, 10 - num);
        num += 1;
    }
    
    void ShowEmoijPanel()
    {
        emoijPanel.visible = !emoijPanel.visible;
    }

    void openOrCloseChatPanel()
    {
        // Forwards the toggle to whichever host form, MainUI or FishingBattleUI, is showing.
        if(UIManager.Instance.IsShowUIForm("MainUI")){
            MainUI.Instance.openOrCloseChatPanel();
        }
        if(UIManager.Instance.IsShowUIForm("FishingBattleUI")){
            FishingBattleUI.Instance.openOrCloseChatPanel();
        }
    }

    /// <summary>
    /// 把聊天消息填充到列表  
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    void RendererChatItem(int index, GObject item)
    {
        ChatContent obj2 = (ChatContent)item;
        // Clicking a user inside a message opens the OtherRoleMessag form with that user's id.
        obj2.SetData(currentChannelMsg[index], (userid, context)=> {
            UIManager.Instance.ShowUIForms("OtherRoleMessag", new object[] { userid });
        });
    }

    void RendererFriendItem(int index ,GObject Item)
    {
        ChatFriendItem item = (ChatFriendItem)Item;
        // Rendering the selected friend marks that friend's chat as read. A ChatMsgRedPoint for
        // the friend group is then queued, with show true only while other friends still have
        // unread chats.
        if(friendId == friendList[index].FID)
        {
            MainUI.Instance.friendChatRed.Remove(friendId);
            Network.plazaProtoQueue.Enqueue(new ChatMsgRedPoint() { chatGroupID = ChatGroupID.FRIEND, show = MainUI.Instance.friendChatRed.Count > 0 });
        }
        item.SetData(index, friendList[index],OnItemClick);
    }

    void RenderEmoij(int index, GObject item)
    {
        GComponent box = item.asCom;
        GLoader icon = box.GetChild("icon_expression").asLoader;
        icon.url = string.Format("ui://MainuiPackage/expression{0}", UIUtility.Instance.getNumString(index + 1));
        // Appends "#n" (n from 1 to 25) to the input only while input is allowed on the current
        // tab.
        box.onClick.Set(delegate () { if(!noInputText.visible)ChatInput.text += "#" + (index + 1); });
    }

    void OnItemClick(int index)
    {
        // Selects the friend, reloads that friend's history, and then allows input only when the
        // friend is online, showing string 441 when they are offline.
        friendId = friendList[index].FID;
        friendItemIndex = index;
        RefreshChatList();
        if (friendList[index].IsOnline == 0)
        {
            noInputText.visible = true;
            noInputText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(441).msg;
            Chatgroup.visible = false;
        }
        else
        {
            noInputText.visible = false;
            Chatgroup.visible = true;
        }
    }
}
