/*
 * Shows one friend in a list as a button with name, VIP badge, online markers and an unread red
 * dot, and reports clicks by the row's list index.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;

public class ChatFriendItem:GButton
{
    public GObject red;
    private GLoader headIcon;
    private GLoader vip;
    private GObject online;
    private GObject offline;
    private GTextField nickName;

    private int index;
    private Action<int> action;


    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        red = GetChild("red");
        headIcon = GetChild("head_icon").asLoader;
        vip = GetChild("vip").asLoader;
        online = GetChild("online");
        offline = GetChild("offline");
        nickName = GetChild("name").asTextField;
    }

    public void SetData(int index,FriendData data,Action<int> action)
    {
        // The red dot shows when this friend's FID is in MainUI's friendChatRed set.
        red.visible = MainUI.Instance.friendChatRed.Contains(data.FID);
       
        this.index = index;
        this.nickName.text = data.FNickname;
        // An IsOnline value other than 0 or 1 hides both markers.
        this.online.visible = data.IsOnline == 1;
        this.offline.visible = data.IsOnline == 0;
        this.vip.url = "ui://HuluUi/head_vip" + data.VIPLevel;

        // The click handler is attached only on the first call, while action is null. Later calls
        // update index but keep the first callback. A click hides the dot here without changing
        // friendChatRed.
        if (this.action == null)
        {
            this.onClick.Add(() =>
            {
                this.action(this.index);
                red.visible = false;
            });
            this.action = action;
        }

    }
}
