/*
 * Shows the guild copy stages. Each opening requests the stage statuses and renders one row per
 * History entry: the clear time, a fight button on the one stage the server allows, and a reward
 * button. Fight stores the stage in canFightGroupIndex and opens cannon selection. Once cannons
 * are chosen, it sets up the battle screen and signs up for the copy room group. Receive claims a
 * cleared stage's reward, shows it and reloads the statuses, so the row's buttons follow the
 * server.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 公会副本（王城副本）选关：列出各关的状态、通关用时和奖励，进入当前可挑战的一关，领取已通关的奖励。
/// </summary>
public class GuildCopySelect : BaseUIForm
{
    /// <summary>
    /// 正在挑战的副本关卡（GroupList_GuildCopyTable 的行），战斗按它取鱼的时间轴和血量。
    /// </summary>
    public static int canFightGroupIndex;

    /// <summary>
    /// 王城副本的房间组（大厅房间组列表里的闯关房间）
    /// </summary>
    private const ushort copyRoomGroupId = 24501;

    private GList list;
    /// <summary>
    /// The last successful answer; a failed refresh keeps it and the rows already shown.
    /// </summary>
    private GuildCopyStatuses statuses;

    private static GuildCopySelect _instance;
    public static GuildCopySelect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuildCopySelect();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ClubPackage", "GuildCopySelect").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        list = content.GetChild("list").asList;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        list.itemRenderer = ListRender;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Refresh();
    }

    private void Refresh()
    {
        // Posts uid and the client's Unix time; the request is synchronous, so the list is resized
        // before Refresh returns.
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildCopyStatuses>("InterfaceQpApi/Society/Copy/ClubCopyStatus.aspx", a =>
        {
            if (a.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
                return;
            }
            statuses = (GuildCopyStatuses)a.data;
            // A null History gives an empty list instead of an exception in ListRender.
            list.numItems = statuses.History == null ? 0 : statuses.History.Count;
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// GroupStatus 1 为已通关；只有 CanfightGroupId 这一关可以挑战；RewardStatus 1 为可领取，2 为已领取。
    /// </summary>
    private void ListRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GuildCopyStatus status = statuses.History[index];
        // Title text is string table entry 380 with GroupId filled into its placeholder.
        item.GetChild("title").text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(380).msg, status.GroupId);
        // Clear time appears only for cleared stages (GroupStatus 1), formatted as minutes and
        // seconds from SpendTime.
        item.GetChild("time").text = status.GroupStatus == 1 ? FishingUtility.FormatSeconds_m_s(status.SpendTime) : string.Empty;
        GButton fightBtn = item.GetChild("fight").asButton;
        fightBtn.visible = status.GroupId == statuses.CanfightGroupId;
        // Set replaces any earlier handler, so a recycled row only fights the stage it now shows.
        fightBtn.onClick.Set(() => { Fight(status.GroupId); });
        GButton rewardBtn = item.GetChild("reward").asButton;
        rewardBtn.visible = status.RewardStatus != 0;
        // Hidden when RewardStatus is 0, grayed when already claimed (2).
        rewardBtn.grayed = status.RewardStatus == 2;
        rewardBtn.onClick.Set(() =>
        {
            // Only a claimable reward (1) is requested; clicks on a claimed row do nothing.
            if (status.RewardStatus == 1)
            {
                Receive(status.GroupId);
            }
        });
    }

    /// <summary>
    /// 选出战的娃，报名副本的房间；进入房间后开始副本战斗
    /// </summary>
    private void Fight(int groupId)
    {
        // Stored as soon as the button is pressed, before any cannon is chosen.
        canFightGroupIndex = groupId;
        UIManager.Instance.ShowUIForms(UIName.SelectBattery, 1, 0);
        // Runs later from SelectBattery. It marks FishingBattleUI as a guild copy gate battle for
        // groupId, then signs up for copyRoomGroupId with the chosen cannons.
        SelectBattery.Instance.SetCallBack(() =>
        {
            FishingBattleUI.Instance.gateRoomType = GateSubType.GUILD_COPY;
            FishingBattleUI.Instance.SetData(GameGenre.GATE, new List<int>(), groupId);
            MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest(copyRoomGroupId, 1, true, SelectBattery.Instance.SelectCannons());
        });
    }

    private void Receive(int groupId)
    {
        Singleton<HttpHelper>.Instance.CommonRequest<List<GuildCopyReward>>("InterfaceQpApi/Society/Copy/ClubCopyReceiveReward.aspx", a =>
        {
            if (a.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
                return;
            }
            List<Gift> gifts = new List<Gift>();
            foreach (GuildCopyReward reward in (List<GuildCopyReward>)a.data)
            {
                // Each reward line becomes a Gift: PropId goes to GiftID and Numbers to GiftNOD.
                gifts.Add(new Gift { GiftID = reward.PropId, GiftNOD = reward.Numbers });
            }
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", new object[] { gifts });
            // Reloads the statuses so the claimed row is re-rendered with the server's new
            // RewardStatus.
            Refresh();
        }, new List<string> { "uid", "gid" }, new List<object> { MainUI.LoginMsg.dwUserID, groupId });
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("GuildCopySelect");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GuildCopySelect");
    }
}
