/*
 * Runs the login form. OnInit builds the FairyGUI view once and loads the server list from the
 * Services text asset. OnOpen resets the fields and picks a default server. The chosen server is
 * kept in a static field, so it survives closing the form, and ProtoListener reads it when it
 * dials the lobby. The server panel has a recommend tab (servers with Status 1) and an all tab.
 * The login click either hands off to the channel's own sign-in or queues a RequestLogin on
 * Network.plazaProtoQueue.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using FairyGUI;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The login form: account and password, the lobby server (chosen from Resources/Services.json in
/// the server list, by tab) and the login button, which queues the login request for the lobby
/// link, or starts the channel's own sign-in.
/// </summary>
public class MainLogin : BaseUIForm
{
    private static MainLogin instance;
    private GTextInput account;
    private GTextInput password;
    private GButton loginButton;
    private GButton serverButton;
    private GTextField serverName;
    private GComponent serverPanel;
    private GList tabList;
    private GList serverList;
    private List<Services> services;
    private bool isClickSDKLogin;

    /// <summary>
    /// The lobby server chosen.
    /// </summary>
    public static Services selectedServices;

    public static MainLogin Instance
    {
        get
        {
            // Created on first use as a Normal form; every caller shares this one instance.
            if (instance == null)
            {
                instance = new MainLogin();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("LoginPackage", "MainLogin").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        account = contentPane.GetChild("account").asTextInput;
        password = contentPane.GetChild("password").asTextInput;
        password.password = true;
        loginButton = contentPane.GetChild("login").asButton;
        serverButton = contentPane.GetChild("server").asButton;
        serverName = serverButton.GetChild("name_fuwuqi").asTextField;
        serverPanel = contentPane.GetChild("serverPanel").asCom;
        tabList = serverPanel.GetChild("tabList").asList;
        serverList = serverPanel.GetChild("serverList").asList;
        tabList.itemRenderer = RenderTab;
        serverList.itemRenderer = RenderServer;
        tabList.onClickItem.Set(OnClickTab);
        serverList.onClickItem.Set(OnClickServer);
        loginButton.onClick.Set(OnClickLogin);
        Singleton<GameEventManager>.Instance.Register<CMD_GP_LogonError>(OnLogonError);
        serverButton.onClick.Set(() => serverPanel.visible = true);
        // Parsed once here. OnOpen needs at least one entry, and ShowServers filters this list by
        // Status.
        services = JsonConvert.DeserializeObject<List<Services>>(Resources.Load<TextAsset>("Services").text);
    }

    protected override void OnOpen()
    {
        isClickSDKLogin = false;
        // The account is restored from the key saved on each login click, while the password is
        // always cleared.
        account.text = PlayerPrefs.GetString("account");
        password.text = string.Empty;
        serverPanel.visible = false;
        // Set only here or by a server click, so a chosen server stays chosen; the default is the
        // first server with Status 1, else the first entry.
        if (selectedServices == null)
        {
            selectedServices = services.Find(s => s.Status == 1) ?? services[0];
        }
        serverName.text = selectedServices.Name;
        // There are exactly two tabs. RenderTab gives index 0 string 1002 and the recommend tab,
        // and index 1 string 1003 and the all tab.
        tabList.numItems = 2;
        ShowServers(ServerTabEnum.RECOMMEND);
    }

    /// <summary>
    /// Set while a channel's own sign-in runs, so the login button is not taken twice.
    /// </summary>
    public void setIsClickSDKLogin(bool value)
    {
        isClickSDKLogin = value;
    }

    private void RenderTab(int index, GObject item)
    {
        ServerTabItem tab = (ServerTabItem)item;
        tab.SetItem(LoadTables.GetInstance().GetValue<Game_StringTable>(index == 0 ? 1002 : 1003).msg, index == 0 ? ServerTabEnum.RECOMMEND : ServerTabEnum.ALL);
    }

    private void RenderServer(int index, GObject item)
    {
        ((ServerSelItem)item).SetItem(shownServices[index]);
    }

    /// <summary>
    /// RenderServer indexes this list, so it must be replaced before serverList.numItems is set.
    /// </summary>
    private List<Services> shownServices = new List<Services>();

    private void ShowServers(ServerTabEnum tab)
    {
        // The recommend tab holds a new filtered list; the all tab uses the loaded list itself.
        shownServices = tab == ServerTabEnum.RECOMMEND ? services.FindAll(s => s.Status == 1) : services;
        serverList.numItems = shownServices.Count;
    }

    private void OnClickTab(EventContext context)
    {
        ShowServers(((ServerTabItem)context.data).tabEnum);
    }

    private void OnClickServer(EventContext context)
    {
        // This static choice is the server ProtoListener dials on the next login that needs a
        // connection.
        selectedServices = ((ServerSelItem)context.data).services;
        serverName.text = selectedServices.Name;
        serverPanel.visible = false;
    }

    private void OnClickLogin()
    {
        // While a channel sign-in is running, further clicks do nothing; OnOpen clears the flag.
        if (isClickSDKLogin)
        {
            return;
        }
        if (string.IsNullOrEmpty(account.text))
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(1001).msg);
            return;
        }
        // Saved before either login path, so the next open fills it in.
        PlayerPrefs.SetString("account", account.text);
        if (!(ChannelAbstractFactory.channel is OfficialChannel || ChannelAbstractFactory.channel is KuaishouChannel || ChannelAbstractFactory.channel is ToutiaoChannel || ChannelAbstractFactory.channel is ZhangxinChannel))
        {
            // The channels whose Login() is not this form sign in through their SDK; the answer goes
            // to the channel's CallBackSdkLogin.
            setIsClickSDKLogin(true);
            ChannelAbstractFactory.channel.Login();
            return;
        }
        // This is only queued. ProtoListener dequeues it on the main thread, dials the chosen
        // server if the link is down, and then sends it. The password becomes its 32 lower-case
        // hex md5 digits, an underscore, and the local date as eight digits, year first; an empty
        // password is hashed too.
        Network.plazaProtoQueue.Enqueue(new RequestLogin
        {
            loginType = LoginType.Common,
            userName = account.text,
            md5Password = Md5(password.text) + "_" + DateTime.Now.ToString("yyyyMMdd")
        });
    }

    /// <summary>
    /// The lobby refused the logon: its reason is shown.
    /// </summary>
    private void OnLogonError(CMD_GP_LogonError msg)
    {
        StringBuilder sb = new StringBuilder();
        // Read as UTF-16 code units up to the first zero; without a zero the whole array is shown.
        foreach (ushort c in msg.szErrorDescribe)
        {
            if (c == 0)
            {
                break;
            }
            sb.Append((char)c);
        }
        TipsBox.Instance.ShowTipsPanel(sb.ToString());
    }

    /// <summary>
    /// The password as the server checks it: md5 in lower-case hex.
    /// </summary>
    private static string Md5(string text)
    {
        StringBuilder sb = new StringBuilder();
        // Each of the 16 hash bytes becomes two lower-case hex digits, so the result is always 32
        // characters.
        foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(text)))
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
