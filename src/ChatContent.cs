/*
 * Fills one chat row from a ChatMessage. ConstructFromXML caches the named child widgets. SetData
 * writes the sender name, VIP badge, avatar, channel tag and emoji-processed text into them, then
 * binds the avatar click to the caller's callback.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using UnityEngine;

public class ChatContent : GComponent
{
    private Color favorite = new Color(1, 1, 1);
    private Color guild = new Color(1, 1, 1);
    private Color world = new Color(1, 1, 1);

    private GLoader vip;

    private GLoader channel_bg;
    private GTextField channel;
    private GTextField playerName;
    private GTextField content;

    private GComponent tips;

    public GLoader playerIcon;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        // The avatar loader sits three levels deep: the icon inside the icon component inside
        // head_icon.
        playerIcon = GetChild("head_icon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader;
        vip = GetChild("vip").asLoader;
        channel_bg = GetChild("class_bg").asLoader;
        channel = GetChild("class").asTextField;
        playerName = GetChild("name").asTextField;
        content = GetChild("talk").asTextField;
    }

    public void SetData(ChatMessage msg,Action<int,EventContext> onclick)
    {
        string isshow = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor ? "0" : "1";

        playerName.text = msg.nickName;
        vip.url = msg.channelId == ChatGroupID.SYSTEM ? string.Empty : "ui://HuluUi/head_vip" + msg.vipLevel;
        playerIcon.url = msg.channelId == ChatGroupID.SYSTEM ? "ui://MainuiPackage/Notice" : "ui://HuluUi/head_icon";
        UIUtility.Instance.setChannel(msg.channelId, channel_bg, channel);
        content.text = UIUtility.Instance.addEmoij(msg.content);

        // onClick.Set replaces any earlier handler, so a reused row only reacts for the message it
        // now shows.
        playerIcon.onClick.Set((EventContext context) =>
        {
            // The callback fires only for a nonzero uid that is not the logged-in user's own ID.
            if (msg.uid != 0 && msg.uid != MainUI.LoginMsg.dwUserID)
            {
                onclick(msg.uid, context);
            }
        });

    }

}
