/*
 * Shows the Calabash Mountain entry screen. Each time it opens, it fetches the player's layer and
 * breakthrough figure over HTTP, stores them in mountainRewardData and fills the two text fields.
 * The rank and reward buttons open other forms by name. Start closes this form and opens battery
 * selection; once cannons are picked, it sets the battle UI up for the gate subtype and signs up
 * for room group 24601. Instance is built once in Normal mode and reused, and hiding the form
 * removes it from UIManager.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 葫芦山（经典模式）：本人所在层数和层奖励（mountainRewardData，排行榜 MountainRank 也读它），
/// 排行榜和奖励预览的入口，开始挑战本人的层。
/// </summary>
public class ClassicMode : BaseUIForm
{
    private GTextField layer;
    private GTextField danNumber;

    /// <summary>
    /// 七彩神峰的房间组（闯关玩法，层由房间的闯关信息给出）
    /// </summary>
    private const ushort qcsfRoomGroupId = 24601;

    /// <summary>
    /// 本人的层数和层奖励（InterfaceQpApi/CalabashFish/PeakInfo.aspx）。
    /// </summary>
    public MountainRewardData mountainRewardData;

    private static ClassicMode instance;

    public static ClassicMode Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClassicMode();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "select_mountain").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        layer = contentPane.GetChild("layer").asTextField;
        danNumber = contentPane.GetChild("dan_num").asTextField;
        contentPane.GetChild("rank").onClick.Set(() => UIManager.Instance.ShowUIForms("MountainRank"));
        contentPane.GetChild("reward").onClick.Set(() => UIManager.Instance.ShowUIForms("MountainRewardPanel"));
        contentPane.GetChild("back").onClick.Set(close);
        contentPane.GetChild("start").onClick.Set(OnStart);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The request is repeated on every open, so the layer text follows the server. On a
        // nonzero code only a tip is shown, and the fields and mountainRewardData keep their
        // previous values.
        Singleton<HttpHelper>.Instance.requestUIDTime<MountainRewardData>("InterfaceQpApi/CalabashFish/PeakInfo.aspx", result =>
        {
            if (result.code == 0)
            {
                mountainRewardData = (MountainRewardData)result.data;
                // String table row 387 is used as a format string whose {0} receives the layer
                // number.
                layer.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(387).msg, mountainRewardData.Layer);
                danNumber.text = mountainRewardData.BreakthroughDanNumber.ToString();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(result.msg);
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// 选出战的娃，报名七彩神峰的房间；进入房间后开始本人所在层的战斗
    /// </summary>
    private void OnStart()
    {
        close();
        UIManager.Instance.ShowUIForms(UIName.SelectBattery, 1, 0);
        // This runs only after battery selection reports back. The battle UI's gate type and genre
        // are set before the signup is sent, and the cannons passed are whatever SelectBattery
        // holds at that moment.
        SelectBattery.Instance.SetCallBack(() =>
        {
            FishingBattleUI.Instance.gateRoomType = GateSubType.QCSF;
            FishingBattleUI.Instance.SetData(GameGenre.GATE, new List<int>(), (int)qcsfRoomGroupId);
            MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest(qcsfRoomGroupId, 1, true, SelectBattery.Instance.SelectCannons());
        });
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("ClassicMode");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ClassicMode");
    }
}
