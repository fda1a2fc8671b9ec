/*
 * Compact chat strip that previews one message and opens the full chat panel when clicked. SetData
 * shows the message's channel badge, VIP icon and text. Init resets all of them and shows the
 * no-chat tip. Red-dot events are passed to a ChatMsgRedPointManager, whose top-level state
 * decides the strip's own dot.
 */
using FairyGUI;
using FairyGUI.Utils;
using Newtonsoft.Json;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine;

public class LittleChat : GComponent
{
    GLoader channelbg;
    GTextField chnnelText;
    GLoader vip;
    GTextField content;
    GObject nochat;
    private ChatMsgRedPointManager _chatmsgManager = new ChatMsgRedPointManager();

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        GComponent ui = GetChild("chat_content").asCom;
        channelbg = ui.GetChild("class_bg").asLoader;
        vip = ui.GetChild("vip").asLoader;
        chnnelText = ui.GetChild("class").asTextField;
        content = ui.GetChild("talk").asTextField;
        nochat = GetChild("tip_nochat");
        onClick.Set(openOrCloseChatPanel);
        Singleton<GameEventManager>.Instance.Register<ChatMsgRedPoint>(OnChatMsgReadSHow);
    }

    void OnChatMsgReadSHow(ChatMsgRedPoint red)
    {
        // The manager keeps the state of each group, so one group clearing its dot leaves the
        // strip's dot lit while another group is still unread.
        _chatmsgManager.Modify(red);
        GetChild("red").visible = _chatmsgManager.GetTopLevelRedPointState();
    }

    public void Init()
    {
        vip.url = string.Empty;
        channelbg.url = string.Empty;
        chnnelText.text = string.Empty;
        content.text = string.Empty;
        nochat.visible = true;
    }

    public void SetData(ChatMessage chat)
    {
        UIUtility.Instance.setChannel(chat.channelId, channelbg, chnnelText);
        // System messages show no VIP icon.
        vip.url = chat.channelId == ChatGroupID.SYSTEM ? string.Empty : string.Format("ui://HuluUi/head_vip{0}", chat.vipLevel);
        // A nickname N1 and content "hi" become "[color=#FFCC00]N1：[/color]hi" before emoji codes
        // are expanded.
        content.text = UIUtility.Instance.addEmoij(string.Format("[color=#FFCC00]{0}：[/color]{1}", chat.nickName, chat.content));
        nochat.visible = false;
    }

    void openOrCloseChatPanel()
    {
        if (UIManager.Instance.IsShowUIForm("MainUI"))
        {
            MainUI.Instance.openOrCloseChatPanel();
        }
    }
}
