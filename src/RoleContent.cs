/*
 * Player header that binds the name text, VIP badge loader, head icon button and VIP progress bar.
 * The avatar loader is always given the fixed head_icon asset.
 */
using UnityEngine;
using FairyGUI;
using System;

public class RoleContent : GComponent
{
    private GTextField Name;
    private GButton icon;
    private GLoader vipText;
    private GLoader tx;
    private GProgressBar bar;

    public RoleContent()
        : base()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        Name = this.GetChild("name").asTextField;
        icon = this.GetChild("Icon").asButton;
        vipText = this.GetChild("vip").asLoader;
        tx = icon.GetChild("icon").asLoader;
        bar = this.GetChild("bar").asProgress;
        tx.url = "ui://HuluUi/head_icon";
    }

    public void setCallBack(System.Action action)
    {
        // Set replaces any earlier handler, so only the latest action runs on a click.
        this.GetChild("Icon").onClick.Set(() => { action(); });
    }


    public void setValue(PlayerData v)
    {
        Name.text = v.NickName;
        vipText.url = string.Format("ui://HuluUi/head_vip{0}", v.VIPLevel);
        bar.max = v.NextVIPExp;
        bar.value = v.VIPExp;

    }
    public void UpdateFaceIcon(bool isLoad = true)
    {
        tx.url = "ui://HuluUi/head_icon";
    }
}
