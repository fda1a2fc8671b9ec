/*
 * Drives the lobby's social screens the way a player would: it opens forms, clicks, types and
 * chooses through Player, then checks what each screen shows, which tip the TipsBox holds and
 * which requests went out. Every test starts from the same order of steps: Reset, Login as user
 * 10001, the main UI open and the shared tip text emptied. Server answers reach the screens
 * through the message queues that ProtoListener.Update drains once per frame, so steps that wait
 * on an answer poll with Until. Tests that switch the user id or the guild flag for a single step
 * put the old value back in a finally block.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Xunit;
using static TestGame;

/// <summary>
/// Friends, chat, mail, guild and club match, logged in as the account test (user 10001), as the
/// player reaches them.
/// </summary>
public class SocialTests : IDisposable
{
    /// <summary>
    /// Reset comes before Login so the login runs on fresh state. The main UI must be open because
    /// the chat tests read its panes. The tip is emptied last, since the TipsBox's text carries
    /// over between tests.
    /// </summary>
    public SocialTests()
    {
        Reset();
        Login();
        UIManager.Instance.ShowUIForms("MainUI");
        Tip().text = string.Empty;
    }

    /// <summary>
    /// xUnit calls this after each test. LeaveRoom also runs for tests that never entered a room;
    /// the guild boss test is the one that does.
    /// </summary>
    public void Dispose()
    {
        LeaveRoom();
    }

    /// <summary>
    /// The TipsBox label where answers show. Tests empty it before an action when they need to tell
    /// whether that action itself produced a tip.
    /// </summary>
    private static GTextField Tip()
    {
        return TipsBox.Instance.contentPane.GetChild("tips").asTextField;
    }

    /// <summary>
    /// A path that finds nothing gives null, so the numItems read that follows then throws instead
    /// of passing on an empty list.
    /// </summary>
    private static GList List(string path)
    {
        return (GList)Player.Find(path);
    }

    // ---------------------------------------------------------------- friends

    [Fact]
    public void TheFriendListShowsTheServersFriendsAndGoldIsSentOnlyOncePerFriend()
    {
        UIManager.Instance.ShowUIForms("FriendPanel");
        string friends = Pane("FriendPanel") + "Content/myFriends/ItemList";

        // The server's list holds two friends. The request list (jishou_all) stays hidden while
        // the friends tab is open.
        Assert.Equal(2, List(friends).numItems);
        Assert.False(Player.Find(Pane("FriendPanel") + "Content/jishou_all").visible);
        Assert.Equal("玩家二", Text(friends + "/0/playerName"));
        Assert.Equal("30", Text(friends + "/0/score"));
        // The second friend's gift button comes greyed from the server data, before anything is
        // sent.
        Assert.True(Player.Find(friends + "/1/bt_give").grayed);

        Player.Click(friends + "/0/bt_give");
        Assert.StartsWith("向玩家二赠送成功，获得10个", Tip().text);
        // The tip reports 10 gained, and the friend's score goes from 30 to 10 more, 40. After
        // that its gift button greys out.
        Assert.Equal("40", Text(friends + "/0/score"));
        Assert.True(Player.Find(friends + "/0/bt_give").grayed);

        // A greyed gift button sends nothing: no answer comes back to show.
        Tip().text = string.Empty;
        Player.Click(friends + "/1/bt_give");
        Assert.Equal(string.Empty, Tip().text);
    }

    [Fact]
    public void SearchAddAcceptAndDeleteEachSendTheirRequestAndShowTheAnswer()
    {
        UIManager.Instance.ShowUIForms("FriendPanel");
        Player.Click(Pane("FriendPanel") + "Content/myFriends/addBtn");
        Assert.True(UIManager.Instance.IsShowUIForm("SearchFriendPanel"));
        // The search is made only when the button is clicked, with the typed text "海上"; the answer
        // lists one match.
        Player.Type(Pane("SearchFriendPanel") + "Content/SearchInput", "海上");
        Player.Click(Pane("SearchFriendPanel") + "Content/SearchBtn");
        Assert.Equal("海上霸主", Text(Pane("SearchFriendPanel") + "Content/ItemList/0/playerName"));
        Player.Click(Pane("SearchFriendPanel") + "Content/ItemList/0/add");
        Assert.Equal("好友申请已发送", Tip().text);
        UIManager.Instance.CloseOrReturnUIForms("SearchFriendPanel");

        // Tab index 1 is the friend requests tab, the one holding jishou_all.
        Player.Click(Pane("FriendPanel") + "Content/table_list/1");
        Assert.Equal("新朋友", Text(Pane("FriendPanel") + "Content/jishou_all/ItemList/0/playerName"));
        Player.Click(Pane("FriendPanel") + "Content/jishou_all/ItemList/0/agree");
        Assert.Equal("处理成功", Tip().text);

        // The delete button's title turns the items' delete buttons on (from its plain title, one
        // click sets it to 151, the next to 152 and delete mode).
        Player.Click(Pane("FriendPanel") + "Content/table_list/0");
        // Clicking repeats until the title reads string 152, so the loop reaches delete mode from
        // whichever title the button starts with.
        while (((GButton)Player.Find(Pane("FriendPanel") + "Content/myFriends/deleteBtn")).title != Msg(152))
        {
            Player.Click(Pane("FriendPanel") + "Content/myFriends/deleteBtn");
        }
        // In delete mode each item shows its delete button in place of its gift button.
        Assert.True(Player.Find(Pane("FriendPanel") + "Content/myFriends/ItemList/0/bt_delete").visible);
        Assert.False(Player.Find(Pane("FriendPanel") + "Content/myFriends/ItemList/0/bt_give").visible);
        Player.Click(Pane("FriendPanel") + "Content/myFriends/ItemList/0/bt_delete");
        Assert.Equal("玩家二", Text(Pane("DeleteFriendPanel") + "Content/playerName"));
        Player.Click(Pane("DeleteFriendPanel") + "Content/confirm");
        Assert.Equal("删除好友成功", Tip().text);
        // The delete confirm form closes on a later frame, so this waits and asserts Until's
        // result.
        Assert.True(Until(() => !UIManager.Instance.IsShowUIForm("DeleteFriendPanel")));
    }

    // ---------------------------------------------------------------- chat

    /// <summary>
    /// Typed and sent, a message goes through the lobby stand-in and comes back on its channel: a
    /// private one into the chat with that friend, a world one into the world list and LittleChat.
    /// </summary>
    [Fact]
    public void MessagesTypedAndSentComeBackIntoTheirChannelInTheChatPanelAndLittleChat()
    {
        string chat = Pane("MainUI") + "chat";
        Player.Click(chat + "/nav_frendb");
        Assert.Equal("玩家二", Text(chat + "/list_friend/0/name"));
        Player.Click(chat + "/list_friend/0");
        // Ticks make the text unique, so Exists and DoesNotContain cannot match a message already
        // in MainUI's lists.
        string secret = "私聊" + DateTime.Now.Ticks;
        Player.Type(chat + "/input", secret);
        Player.Click(chat + "/send");
        // Private messages are filed under the partner's user id, here 10002. The reply comes back
        // over the network queue, so this polls.
        Assert.True(Until(() => MainUI.Instance.friendChatMsg.ContainsKey(10002) && MainUI.Instance.friendChatMsg[10002].Exists(m => m.content == secret)));
        GList friendChat = List(chat + "/chat_friend");
        Assert.Equal(secret, friendChat.GetChildAt(friendChat.numItems - 1).asCom.GetChild("talk").text);
        // A private message is never copied into the world list.
        Assert.DoesNotContain(MainUI.Instance.worldChatMsg, m => m.content == secret);

        Player.Click(chat + "/nav_worldb");
        // The count is taken before sending, so one new message can be checked exactly at the end.
        int before = MainUI.Instance.worldChatMsg.Count;
        // Only spaces: refused with string 264, nothing is sent.
        Player.Type(chat + "/input", "   ");
        Player.Click(chat + "/send");
        Assert.Equal(Msg(264), Tip().text);

        string text = "大家好" + DateTime.Now.Ticks;
        Player.Type(chat + "/input", text);
        Player.Click(chat + "/send");
        // The whitespace-only message sent nothing; the count rises only for this one.
        Assert.True(Until(() => MainUI.Instance.worldChatMsg.Count > before));

        ChatMessage got = MainUI.Instance.worldChatMsg[MainUI.Instance.worldChatMsg.Count - 1];
        Assert.Equal(text, got.content);
        Assert.Equal("测试玩家", got.nickName);
        Assert.Equal(ChatGroupID.WORLD, got.channelId);
        // Exactly one message was added. Any more would mean the text came back twice.
        Assert.Equal(before + 1, MainUI.Instance.worldChatMsg.Count);
        GList list = List(chat + "/chat_content");
        Assert.Equal(text, list.GetChildAt(list.numItems - 1).asCom.GetChild("talk").text);
        // chat_listOne is the small chat strip on the main screen; it shows the newest message
        // along with its channel label.
        Assert.Contains(text, Text(Pane("MainUI") + "chat_listOne/chat_content/talk"));
        Assert.Equal("世界", Text(Pane("MainUI") + "chat_listOne/chat_content/class"));
    }

    /// <summary>
    /// Lobby chat is filed by channel: guild chat only from the player's own guild, friend chat
    /// under the other party (a message the player sent under its target), each partner with
    /// unread messages counted once; the dots follow.
    /// </summary>
    [Fact]
    public void ChatIsFiledByChannelAndFriendRedPointsCountEachPartnerOnce()
    {
        MainUI main = MainUI.Instance;
        // Guild chat counts only when the player is in a guild whose id matches the message's
        // guild id. Id 1 is set here so the first guild broadcast matches and the second does not.
        main.isJoinGuild = true;
        main.guildId = 1;
        // Both friend collections are emptied so the lists asserted below hold only this test's
        // messages.
        main.friendChatRed.Clear();
        main.friendChatMsg.Clear();
        int guild = main.guildChatMsg.Count;
        int all = main.allChatMsg.Count;

        // Broadcast calls GameEventManager.Invoke directly instead of going through the network.
        // Frames(2) then gives the UI time to update.
        Broadcast(10002, ChatGroupID.GUILD, "本会消息", 0, 1);
        Broadcast(10009, ChatGroupID.GUILD, "他会消息", 0, 2);
        Broadcast(10002, ChatGroupID.FRIEND, "你好", 10001, 0);
        Broadcast(10002, ChatGroupID.FRIEND, "在吗", 10001, 0);
        // The sender here is the player itself, so the message is filed under its target 10003 and
        // not under 10001.
        Broadcast(10001, ChatGroupID.FRIEND, "我在", 10003, 0);
        Player.Frames(2);

        Assert.Equal(guild + 1, main.guildChatMsg.Count);
        Assert.Equal("本会消息", main.guildChatMsg[main.guildChatMsg.Count - 1].content);
        Assert.DoesNotContain(main.allChatMsg, m => m.content == "他会消息");
        Assert.Equal(new[] { "你好", "在吗" }, main.friendChatMsg[10002].ConvertAll(m => m.content).ToArray());
        Assert.Equal("我在", main.friendChatMsg[10003][0].content);
        // 10002 sent two messages yet appears once. The order is the order in which the partners
        // first had unread messages.
        Assert.Equal(new List<int> { 10002, 10003 }, main.friendChatRed);
        Assert.True(Player.Find(Pane("MainUI") + "chat/nav_frendb/red").visible);
        Assert.True(Player.Find(Pane("MainUI") + "chat_listOne/red").visible);

        // Opening the friend channel lists friends online first and marks the unread ones (10003's
        // chat is not open).
        Player.Click(Pane("MainUI") + "chat/nav_frendb");
        GList friends = List(Pane("MainUI") + "chat/list_friend");
        // Online friends come first: row 0 is online, row 1 is offline and carries the unread dot.
        Assert.True(((ChatFriendItem)friends.GetChildAt(0)).GetChild("online").visible);
        Assert.False(((ChatFriendItem)friends.GetChildAt(1)).GetChild("online").visible);
        Assert.True(((ChatFriendItem)friends.GetChildAt(1)).red.visible);
    }

    /// <summary>
    /// Builds a chat broadcast shaped like the server's, with MessageType 1. The channel enum is
    /// cast to the ushort group id. Friend chat is routed by target and guild chat by guildId; the
    /// nickname is "玩家" plus the sender id.
    /// </summary>
    private static void Broadcast(int from, ChatGroupID channel, string text, uint target, int guildId)
    {
        Singleton<GameEventManager>.Instance.Invoke(new MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE
        {
            SourceUserID = from,
            GameChat = new MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE.tagGameChat
            {
                MessageType = 1,
                wGroupID = (ushort)channel,
                dwTargetUserID = target,
                dwGuildId = guildId,
                SourceNick = "玩家" + from,
                ChatContent = text,
            },
        });
    }

    [Fact]
    public void TheRedPointManagerShowsWhileAnyChannelHasOne()
    {
        // A new manager, separate from the UI's, so no earlier dots count.
        ChatMsgRedPointManager manager = new ChatMsgRedPointManager();
        Assert.False(manager.GetTopLevelRedPointState());
        manager.Modify(new ChatMsgRedPoint { chatGroupID = ChatGroupID.WORLD, show = true });
        manager.Modify(new ChatMsgRedPoint { chatGroupID = ChatGroupID.GUILD, show = true });
        // World is turned off, but guild is still on, so the top level stays shown. It goes off
        // only once the last channel clears.
        manager.Modify(new ChatMsgRedPoint { chatGroupID = ChatGroupID.WORLD, show = false });
        Assert.True(manager.GetTopLevelRedPointState());
        manager.Modify(new ChatMsgRedPoint { chatGroupID = ChatGroupID.GUILD, show = false });
        Assert.False(manager.GetTopLevelRedPointState());
    }

    // ---------------------------------------------------------------- mail

    /// <summary>
    /// The mail lists, opens its first mail and claims its attachment once; an expired attachment
    /// offers only deletion and is not claimed.
    /// </summary>
    [Fact]
    public void MailListsOpensAndClaimsItsAttachmentOnceButNotAnExpiredOne()
    {
        // Opening the mail form selects the first mail. That mail has a claimable attachment of
        // two items, so claim is shown and delete is hidden.
        UIManager.Instance.ShowUIForms("Mail");
        string content = Pane("Mail") + "Content";

        Assert.Equal(3, List(content + "/mailList").numItems);
        Assert.Equal("新手礼包", Text(content + "/mailTitle"));
        Assert.True(Player.Find(content + "/receive").visible);
        Assert.False(Player.Find(content + "/delete").visible);
        Assert.Equal(2, List(content + "/rewardItemList").numItems);

        // A claim empties the reward list, swaps claim for delete and opens the reward popup.
        Player.Click(content + "/receive");
        Assert.Equal("领取成功", Tip().text);
        Assert.False(Player.Find(content + "/receive").visible);
        Assert.True(Player.Find(content + "/delete").visible);
        Assert.Equal(0, List(content + "/rewardItemList").numItems);
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));

        // Index 2, the third mail, is the expired one. Its attachment is still listed but cannot
        // be claimed.
        Player.Choose(content + "/mailList", 2);
        Assert.Equal("过期礼包", Text(content + "/mailTitle"));
        Assert.False(Player.Find(content + "/receive").visible);
        Assert.True(Player.Find(content + "/delete").visible);
        Assert.Equal(1, List(content + "/rewardItemList").numItems);
        // Clicking the hidden claim button anyway gives string 160 as the tip, not a claim.
        Player.Click(content + "/receive");
        Assert.Equal(Msg(160), Tip().text);
    }

    /// <summary>
    /// A role with no mail opens the mail: the no-mail text, no mails, and neither claim nor delete.
    /// </summary>
    [Fact]
    public void AnEmptyMailboxShowsNoMail()
    {
        uint uid = MainUI.LoginMsg.dwUserID;
        // User 10009 has no mail. The id is switched only while the form opens, which is when the
        // list is requested, and it is put back even if the open throws.
        MainUI.LoginMsg.dwUserID = 10009;
        try
        {
            UIManager.Instance.ShowUIForms("Mail");
        }
        finally
        {
            MainUI.LoginMsg.dwUserID = uid;
        }
        string content = Pane("Mail") + "Content";

        Assert.Equal(0, List(content + "/mailList").numItems);
        Assert.Equal(Msg(12), Text(content + "/mailTitle"));
        Assert.False(Player.Find(content + "/receive").visible);
        Assert.False(Player.Find(content + "/delete").visible);
    }

    // ---------------------------------------------------------------- guild

    [Fact]
    public void ARoleWithNoGuildSearchesAndJoinsThenSeesItsInfoMembersAndNotice()
    {
        // With isJoinGuild false, openGuild goes to the guild search instead of the guild panel.
        MainUI.Instance.isJoinGuild = false;
        MainUI.Instance.openGuild();
        Assert.True(UIManager.Instance.IsShowUIForm("SearchGuild"));
        Assert.Equal("逐浪公会", Text(Pane("SearchGuild") + "Content/GuildList/0/name"));
        // Members are shown as current over maximum, 12 of 30.
        Assert.Equal("12/30", Text(Pane("SearchGuild") + "Content/GuildList/0/num"));
        Player.Click(Pane("SearchGuild") + "Content/GuildList/0/join");
        Assert.Equal("加入公会成功", Tip().text);
        Assert.True(MainUI.Instance.isJoinGuild);
        Assert.True(UIManager.Instance.IsShowUIForm("GuildPanel"));

        Player.Click(Pane("GuildPanel") + "msg");
        string content = Pane("GuildMessage") + "Content";
        Assert.Equal("逐浪公会", Text(content + "/name"));
        Assert.Equal("每晚八点公会争霸，准时上线", Text(content + "/notice"));
        Assert.Equal(3, List(content + "/list").numItems);
        Assert.Equal("副会长", ((GComboBox)Player.Find(content + "/list/1/role")).value);
        Assert.True(Player.Find(content + "/bt_lock").visible);
        Assert.True(Player.Find(content + "/noticeBtn").visible);

        Player.Click(content + "/noticeBtn");
        // The typed tags have their angle brackets removed, so "<b>今晚</b>集合" shows as "b今晚/b集合".
        Player.Type(content + "/notice", "<b>今晚</b>集合");
        Assert.Equal("b今晚/b集合", Text(content + "/notice"));
        // The notice is saved when its field loses focus, so the listener is called directly to
        // send it.
        Player.Find(content + "/notice").Listener("onFocusOut").Call();
        Assert.Equal("公告已修改", Tip().text);
    }

    /// <summary>
    /// A role the guild has dropped opens it: the server's not-in-guild answer, with no guild data,
    /// takes it back to the lobby with string 70.
    /// </summary>
    [Fact]
    public void ARoleNoLongerInItsGuildIsSentBackToTheLobby()
    {
        uint uid = MainUI.LoginMsg.dwUserID;
        // The server answers 10009 as not in a guild. isJoinGuild is set to true so that openGuild
        // asks for the guild panel and gets that answer.
        MainUI.LoginMsg.dwUserID = 10009;
        MainUI.Instance.isJoinGuild = true;
        try
        {
            MainUI.Instance.openGuild();
        }
        finally
        {
            MainUI.LoginMsg.dwUserID = uid;
        }

        Assert.Equal(Msg(70), Tip().text);
        Assert.False(UIManager.Instance.IsShowUIForm("GuildPanel"));
        Assert.True(UIManager.Instance.IsShowUIForm("MainUI"));
    }

    /// <summary>
    /// Learning goes up to the level the guild has unlocked; unlocking goes up to the skill's
    /// maximum and costs the guild the table's contribution of the level unlocked.
    /// </summary>
    [Fact]
    public void GuildSkillsAreLearnedUpToTheUnlockedLevelAndUnlockedUpToTheMaximum()
    {
        // In learning mode, skill 0 is at level 1 out of the unlocked 2, and the next level costs
        // 100.
        UIManager.Instance.ShowUIForms("GuildSkillUI", GuildSkillOpeType.LEARNING);
        string content = Pane("GuildSkillUI") + "Content";
        Assert.Equal(2, List(content + "/skill_list").numItems);
        Assert.Equal("Lv.1/2", Text(content + "/skill_list/0/level"));
        Assert.True(Player.Find(content + "/next").visible);
        Assert.Equal("Lv.2", Text(content + "/next/level"));
        Assert.Equal("100", Text(content + "/gx_num2"));

        // Learning reaches the unlocked level 2. The next-level pane then hides and the button
        // greys out.
        Player.Click(content + "/upgrade2");
        Assert.Equal("Lv.2/2", Text(content + "/skill_list/0/level"));
        Assert.False(Player.Find(content + "/next").visible);
        Assert.True(Player.Find(content + "/upgrade2").grayed);
        UIManager.Instance.CloseOrReturnUIForms("GuildSkillUI");

        UIManager.Instance.ShowUIForms("GuildSkillUI", GuildSkillOpeType.MANAGER);
        // In manager mode the guild holds 500 contribution and the unlock costs 400. After
        // unlocking, 500 − 400 = 100 is left, and the skill is at its maximum 3.
        Assert.Equal("500", Text(content + "/Value1"));
        Assert.Equal("400", Text(content + "/use_num"));
        Assert.False(Player.Find(content + "/upgrade_Max").grayed);
        Player.Click(content + "/upgrade_Max");
        Assert.Equal("100", Text(content + "/Value1"));
        Assert.Equal("Lv.3/3", Text(content + "/skill_list/0/level"));
        Assert.False(Player.Find(content + "/next").visible);
        Assert.True(Player.Find(content + "/upgrade_Max").grayed);

        // The second skill's next level costs 300, more than the 100 left: it may not be unlocked.
        Player.Click(content + "/skill_list/1");
        Assert.Equal("300", Text(content + "/use_num"));
        Assert.True(Player.Find(content + "/upgrade_Max").grayed);
    }

    [Fact]
    public void ARedEnvelopeIsSentAndAnOpenOneIsClaimedWhileATakenOneIsOnlyShown()
    {
        GuildInfoData guild = new GuildInfoData { ID = 1 };
        // The form takes the guild as its argument; only its ID is set.
        UIManager.Instance.ShowUIForms("GuildRedEnvelopes", guild);
        string list = Pane("GuildRedEnvelopes") + "Content/list";
        Assert.Equal(2, List(list).numItems);
        // An open envelope shows no receive marker. A taken one shows the icon_lingwan loader.
        Assert.False(Player.Find(list + "/0/receive").visible);
        Assert.Equal("ui://ClubPackage/icon_lingwan", ((GLoader)Player.Find(list + "/1/receive")).url);

        Player.Click(list + "/0");
        Assert.Equal("抢到1200金币", Tip().text);
        string open = Pane("OpenGuildRedEnvelope") + "Content";
        Assert.Equal("1200", Text(open + "/coinNum"));
        // The state combines the envelope's taken counts, 3 of 10 and 3700 of 10000 gold, with
        // this claim's 1200.
        Assert.Equal("已领取3/10个，3700/10000金币", Text(open + "/state"));
        Assert.Equal(3, List(open + "/list").numItems);
        UIManager.Instance.CloseOrReturnUIForms("OpenGuildRedEnvelope");

        Tip().text = string.Empty;
        // A taken envelope opens without a claim, so no tip appears; it only shows the sender.
        Player.Click(list + "/1");
        Assert.Equal(string.Empty, Tip().text);
        Assert.Equal("玩家二", Text(open + "/name"));
        UIManager.Instance.CloseOrReturnUIForms("OpenGuildRedEnvelope");

        Player.Click(Pane("GuildRedEnvelopes") + "Content/sendBtn");
        string send = Pane("SendGuildRedEnvelope") + "Content";
        Assert.Equal("3/5", Text(send + "/num"));
        Assert.Equal("金币红包", Text(send + "/list/0/name"));
        Assert.Equal("元宝红包", Text(send + "/list/1/name"));
        // Sending first asks for confirmation with string 58 filled in with the envelope's name.
        // The send goes out only after ok is clicked.
        Player.Click(send + "/list/0/send");
        Assert.Equal(string.Format(Msg(58), "金币红包"), Tip().text);
        Player.Click(Pane("TipsBox") + "ok");
        Assert.Equal("红包已发出", Tip().text);
    }

    [Fact]
    public void TheGuildBossIsEnteredFromItsSelectionAndAPassedLevelsRewardIsClaimed()
    {
        UIManager.Instance.ShowUIForms("GuildCopySelect");
        string list = Pane("GuildCopySelect") + "Content/list";
        Assert.Equal(3, List(list).numItems);
        // Level 0 is already passed, so its fight button is hidden and its reward can be claimed.
        // Level 1 can be fought.
        Assert.False(Player.Find(list + "/0/fight").visible);
        Assert.True(Player.Find(list + "/1/fight").visible);

        Player.Click(list + "/0/reward");
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));

        // The boss's room is entered with the cannons picked.
        Player.Click(list + "/1/fight");
        // The room is entered only after cannons are picked. The fish list filling up shows that
        // the room's data has arrived.
        PickCannons();
        Until(() => SingletonListMgr<FishProp>.Instance.GetList().Count > 0);
        Assert.Equal(2, GuildCopySelect.canFightGroupIndex);
        Assert.True(Logged("lobby signup 24501"));
        Assert.True(UIManager.Instance.IsShowUIForm("FishingBattleUI"));
    }

    // ---------------------------------------------------------------- club match

    [Fact]
    public void TheClubMatchScreensListHonoursMembersAndRewardsFromTheServer()
    {
        UIManager.Instance.ShowUIForms("gvg_honour");
        // The honour form's title comes from the server, so the test waits for it.
        Assert.True(Until(() => Text(Pane("ClubMatchHonour") + "title") == "公会争霸第2期荣誉榜"));
        Assert.True(Player.Find(Pane("ClubMatchHonour") + "rank1").visible);
        Assert.True(Player.Find(Pane("ClubMatchHonour") + "rank2").visible);
        // Two clubs are ranked, so only the first two rank slots show.
        Assert.False(Player.Find(Pane("ClubMatchHonour") + "rank3").visible);
        Assert.Equal("逐浪公会", Text(Pane("ClubMatchHonour") + "rank1/club_name"));
        Assert.Equal(2, List(Pane("ClubMatchHonour") + "all_prizeList").numItems);

        Player.Click(Pane("ClubMatchHonour") + "bt_join");
        string member = Pane("ClubMatchMember") + "Content";
        Assert.Equal(3, List(member + "/list").numItems);
        Assert.Equal("测试玩家", Text(member + "/list/0/name"));
        Assert.Equal("巅峰组[1/3]", Text(member + "/member_dianfen/title"));
        Player.Click(member + "/bt_peizhi");
        // bt_peizhi fills the top group from 1 to 3 of 3 members.
        Assert.Equal("巅峰组[3/3]", Text(member + "/member_dianfen/title"));
        UIManager.Instance.CloseOrReturnUIForms("gvg_member");

        Player.Click(Pane("ClubMatchHonour") + "bt_gift");
        string reward = Pane("ClubMatchReward") + "Content";
        Assert.True(Until(() => Text(reward + "/myrank") == "3"));
        // get2 can still be claimed, while get_gift shows its reward as already claimed.
        Assert.Equal("领取奖励", ((GButton)Player.Find(reward + "/get2")).title);
        Assert.Equal(2, List(reward + "/gift_list2").numItems);
        Assert.Equal("已领奖励", ((GButton)Player.Find(reward + "/get_gift")).title);
        Assert.Equal(1, List(reward + "/gift_list1").numItems);
        Player.Click(reward + "/get2");
        Assert.True(Player.Find(reward + "/get2").grayed);
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));
    }

    /// <summary>
    /// The club match reward form opened again, the server still holding the reward unclaimed:
    /// its claim button claims again.
    /// </summary>
    [Fact]
    public void AClubMatchRewardIsClaimedAgainAfterTheFormIsReopened()
    {
        // The guild flag is saved here and restored in finally, whatever the outcome.
        bool joined = MainUI.Instance.isJoinGuild;
        MainUI.Instance.isJoinGuild = true;
        try
        {
            UIManager.Instance.ShowUIForms("gvg_honour");
            Until(() => Text(Pane("ClubMatchHonour") + "title") == "公会争霸第2期荣誉榜");
            Player.Click(Pane("ClubMatchHonour") + "bt_gift");
            string reward = Pane("ClubMatchReward") + "Content";
            Until(() => Text(reward + "/myrank") == "3");
            Player.Click(reward + "/get2");
            Player.Click("ReceiveRewardPanel/prize/okBtn");
            // Closing the form drops what it knew. Reopening it below asks the server again.
            Player.Click(reward + "/frame/closeButton");

            Player.Click(Pane("ClubMatchHonour") + "bt_gift");
            Until(() => Text(reward + "/myrank") == "3");
            // The server still holds the reward as unclaimed, so the reopened form offers the
            // claim again. Two claim requests are sent in total.
            Assert.Equal("领取奖励", ((GButton)Player.Find(reward + "/get2")).title);
            Player.Click(reward + "/get2");
            Assert.Equal(2, Requests("TradeUnionCompetition/Rankings/ReceiveReward").Count);
        }
        finally
        {
            MainUI.Instance.isJoinGuild = joined;
        }
    }

    /// <summary>
    /// On its fight day (the server's day for player2) a member fights the club match: the
    /// opponent's fight is asked, run, and its result shown; closing it leaves the fight.
    /// </summary>
    [Fact]
    public void OnItsFightDayAClubMatchIsFoughtToItsResult()
    {
        MainUI.LoginMsg.dwUserID = 10002;
        MainUI.Instance.isJoinGuild = true;
        UIManager.Instance.ShowUIForms("gvg_honour");
        // The fight button depends on the config's fight day, so the test waits for that config to
        // load before checking it.
        Until(() => CgInfo.baseConfig.WeekDay == 6);
        Assert.False(Player.Find(Pane("ClubMatchHonour") + "bt_fight").grayed);

        Player.Click(Pane("ClubMatchHonour") + "bt_fight");
        Assert.Equal("船长", Text(Pane("ClubMatchBattle") + "Content/list/0/name"));
        Player.Click(Pane("ClubMatchBattle") + "Content/list/0/bt_fight");
        // Exactly one battle request goes out, naming the user and the opponent 10009.
        Assert.Equal(new[] { "uid=10002&sid=7&oid=10009" }, Requests("TradeUnionCompetition/StartBattle"));

        Assert.True(Until(() => UIManager.Instance.IsShowUIForm("End_gvg_seccess")));
        Assert.Equal("2", Text(Pane("ClubMatchResult") + "paimin_num"));
        Player.Click(Pane("ClubMatchResult") + "close");
        // Closing the result leaves the PvP scene, which happens on a later frame.
        Assert.True(Until(() => !UIManager.Instance.IsShowUIForm("gameui_pvp")));
    }
}
