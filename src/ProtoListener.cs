using UnityEngine;

/// <summary>
/// On the start object (Main adds it). Each frame it hands the UI messages queued for the lobby
/// and game links (Network.plazaProtoQueue, Network.fishProtoQueue, filled from other threads
/// too) to their handlers on the main thread: the login request, the loading popup and the
/// lost-link hint here, every other message to GameEventManager. It also takes the lobby's logon
/// replies.
/// </summary>
public class ProtoListener : MonoBehaviour
{
    /// <summary>
    /// The last login request; the lobby link sends it again when it is redialled.
    /// </summary>
    public static RequestLogin requestLogin;

    /// <summary>
    /// Set by the logon-finish message; the battle screen then sends its ready requests once.
    /// </summary>
    public static bool isLogonFinish;

    /// <summary>
    /// 所有鱼的父节点，由创建鱼的一方设置
    /// </summary>
    public static Transform FISH_PARENT;

    /// <summary>
    /// 每条鱼（鱼的容器）沿轨迹游动的tween
    /// </summary>
    public static System.Collections.Generic.Dictionary<GameObject, DG.Tweening.Tweener> fishTweenersDict = new System.Collections.Generic.Dictionary<GameObject, DG.Tweening.Tweener>();

    /// <summary>
    /// 离场的鱼容器，按鱼的3D资源id缓存，下次同种模型的鱼复用
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.Queue<GameObject>> cacheCrowds = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Queue<GameObject>>();

    /// <summary>
    /// 鱼从出生到回收的日志
    /// </summary>
    public static void FishAliveForeverLog(string log)
    {
        Debug.Log(log);
    }

    void Awake()
    {
        Singleton<GameEventManager>.Instance.Register<CMD_GP_LogonSuccess>(OnLogonSuccess);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_LOGON_SUB_GR_LOGON_FINISH>(OnLogonFinish);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>(OnEnterRoom);
    }

    void Update()
    {
        object proto;
        while (Network.plazaProtoQueue.TryDequeue(out proto))
        {
            HandleProto(proto);
        }
        while (Network.fishProtoQueue.TryDequeue(out proto))
        {
            HandleProto(proto);
        }
    }

    private void HandleProto(object proto)
    {
        if (proto is RequestLogin)
        {
            OnRequestLogin((RequestLogin)proto);
        }
        else if (proto is ShowLoadingNobarUI)
        {
            UIManager.Instance.ShowUIForms("LoadingNobarUI");
        }
        else if (proto is CloseLoadingNobarUI)
        {
            UIManager.Instance.CloseOrReturnUIForms("LoadingNobarUI");
        }
        else if (proto is ShowMainLoginHint)
        {
            // The lobby link gave up redialling: back to the login form, with the reason.
            Main.ConfirmGotoMainLogin();
            TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(1004).msg);
        }
        else
        {
            Singleton<GameEventManager>.Instance.Invoke(proto);
        }
    }

    /// <summary>
    /// Sends the logon over the lobby link, dialling the chosen server first when the link is not
    /// up (then the logon goes out once it connects).
    /// </summary>
    private void OnRequestLogin(RequestLogin request)
    {
        requestLogin = request;
        Network network = Network.PlazaNetwork;
        if (network != null && network.IsConnected)
        {
            SendLogon(request);
            return;
        }
        if (network != null)
        {
            network.Close();
        }
        Network.PlazaNetwork = new Network(new PlazaProtoManager());
        Network.PlazaNetwork.Connect(MainLogin.selectedServices.IP, MainLogin.selectedServices.Port, result =>
        {
            if ((bool)result)
            {
                SendLogon(request);
            }
        });
    }

    private static void SendLogon(RequestLogin request)
    {
        Debug.Log("ProtoListener: logon sent, account " + request.userName);
        CMD_GP_LogonByAccounts.Send(request.loginType, request.userName, request.md5Password);
    }

    /// <summary>
    /// The player's data is kept for every screen, and the main screen opens.
    /// </summary>
    private void OnLogonSuccess(CMD_GP_LogonSuccess msg)
    {
        Debug.Log("ProtoListener: logon success, user " + msg.dwUserID + " " + msg.szNickname);
        MainUI.LoginMsg = msg;
        ChannelAbstractFactory.channel.ReportRoleMsg(msg);
        // The new player guide's progress is kept by the server; a role that has not begun the
        // guide starts it at its first dialogue.
        Singleton<HttpHelper>.Instance.requestUID<GuideSaveData>("InterfaceQpApi/NewbieGuide/GuideGetPoint.aspx", result =>
        {
            if (result.code == 0)
            {
                FishingUtility.guideProgress = ((GuideSaveData)result.data).GuideSavePoint;
            }
        }, msg.dwUserID.ToString());
        UIManager.Instance.ShowUIForms("MainUI", true);
        if (FishingUtility.guideProgress == 0)
        {
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 1);
        }
    }

    private void OnLogonFinish(MDM_GP_LOGON_SUB_GR_LOGON_FINISH msg)
    {
        isLogonFinish = true;
    }

    /// <summary>
    /// 进入房间：记下房间（战斗和聊天按 key 1 读），连上房间的游戏连接，连上后用用户 ID 和带入的炮台登录房间
    /// </summary>
    private void OnEnterRoom(MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM msg)
    {
        Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.Modify(1, msg);
        if (Network.FishNetwork != null)
        {
            Network.FishNetwork.Close();
        }
        CMD_GR_LogonByUserID logon = new CMD_GR_LogonByUserID
        {
            dwPlazaVersion = ProtoManager.VerPlazaFrame,
            dwUserID = MainUI.LoginMsg.dwUserID,
            lTakeGold = MainUI.LoginMsg.lGameGold,
            lpGroupId = msg.GroupID,
        };
        logon.SetFightCannos(SelectBattery.Instance.FightCannons());
        Network network = new Network(new FishProtoManager());
        Network.FishNetwork = network;
        network.Connect(msg.szServerIP, msg.wServerPort, result =>
        {
            if ((bool)result)
            {
                Debug.Log("ProtoListener: room logon sent, group " + msg.GroupID);
                network.SendNetWorkMessage(logon);
            }
        });
    }
}
