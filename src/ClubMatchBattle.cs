/*
 * Guild-war opponent picker. Each open clears the list, requests battle info for the first
 * competition config, sums the player's battery CE into the power label and sizes the opponent
 * list; OpponentRender reads myBattleData.Opponents by index. Pressing fight on a row stores that
 * opponent in otherInfo and requests a battle start. On success this popup closes and
 * leitai_loading opens with type 8 and the returned startBattleData. myBattleData and otherInfo
 * stay set after the popup closes.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 公会争霸出战（"gvg_select"）：显示我方出战姬娃和可挑战的对手，选一个对手开战，
/// 战斗数据交给 leitai_loading（PvpType 8），它从这里读我方姬娃和对手信息。
/// </summary>
public class ClubMatchBattle : BaseUIForm
{
    /// <summary>
    /// 我方出战数据
    /// </summary>
    public gvgBattleData myBattleData;
    /// <summary>
    /// 选中的对手
    /// </summary>
    public clubUserData otherInfo;

    private GList opponentList;
    private GTextField myCE;

    private static ClubMatchBattle instance;
    public static ClubMatchBattle Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClubMatchBattle();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "gvg_select").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        opponentList = content.GetChild("list").asList;
        myCE = content.GetChild("zhanli_num").asTextField;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("gvg_select");
        });
        opponentList.itemRenderer = OpponentRender;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Emptied before the request so rows from an earlier open are not shown while waiting, and
        // stay empty if the reply carries an error.
        opponentList.numItems = 0;
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string sid = CgInfo.baseConfig.CompetitionConfig[0].ID.ToString();
        Singleton<HttpHelper>.Instance.RequestSameCommond<gvgBattleData>("InterfaceQpApi/TradeUnionCompetition/GetBattleInfo.aspx", hc =>
        {
            if (hc.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(hc.msg);
                return;
            }
            myBattleData = (gvgBattleData)hc.data;
            // Summed as a long; for example, batteries of 1200 and 800 CE show 2000.
            long ce = 0;
            foreach (PvpBatteryInfo battery in myBattleData.BatteryList)
            {
                ce += battery.CE;
            }
            myCE.text = ce.ToString();
            // A null Opponents gives zero rows, so OpponentRender never indexes a null list.
            opponentList.numItems = myBattleData.Opponents == null ? 0 : myBattleData.Opponents.Count;
        }, CgInfo.GetParamList("uid", "sid"), CgInfo.GetParamList(uid, sid));
    }

    private void OpponentRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        clubUserData other = myBattleData.Opponents[index];
        // The item name is "wa_0" plus the head icon number, so 3 gives wa_03 and 12 gives wa_012.
        item.GetChild("icon_hulu").asLoader.url = UIPackage.GetItemURL("HLTrainPackage", "wa_0" + other.HeadIcon);
        item.GetChild("name").asTextField.text = other.NickeName;
        item.GetChild("club_name").asTextField.text = other.TradeUnionNaem;
        item.GetChild("rankText").asTextField.text = other.Ranking.ToString();
        // Set replaces the previous handler, so a reused row only ever fights the opponent it last
        // rendered.
        item.GetChild("bt_fight").onClick.Set(() => { Fight(other); });
    }

    private void Fight(clubUserData other)
    {
        // Stored before the request goes out, so otherInfo holds this opponent even when the start
        // request fails.
        otherInfo = other;
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string sid = CgInfo.baseConfig.CompetitionConfig[0].ID.ToString();
        Singleton<HttpHelper>.Instance.RequestSameCommond<startBattleData>("InterfaceQpApi/TradeUnionCompetition/StartBattle.aspx", hc =>
        {
            if (hc.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(hc.msg);
                return;
            }
            UIManager.Instance.CloseOrReturnUIForms("gvg_select");
            UIManager.Instance.ShowUIForms("leitai_loading", 8, (startBattleData)hc.data);
        }, CgInfo.GetParamList("uid", "sid", "oid"), CgInfo.GetParamList(uid, sid, other.UserID.ToString()));
    }
}

/// <summary>
/// 公会争霸我方出战数据和可挑战的对手
/// </summary>
public class gvgBattleData
{
    public List<PvpBatteryInfo> BatteryList;     // 出战姬娃
    public List<clubUserData> Opponents;         // 对手
}
