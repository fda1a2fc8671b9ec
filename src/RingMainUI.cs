/*
 * Arena main page. Each showing loads today's competition config, clears the selection and greys
 * the fight button, then requests the challenge list, whose reply fills in the player's own stats
 * and the opponent rows. Picking a row enables fighting. The fight request sends both ranks, and
 * on success it opens the loading form with both sides' data.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 擂台赛主页面：我的排名、战令和积分，可挑战的对手，选一个对手开战，战斗数据交给 leitai_loading
/// （PvpType 为擂台的对战类型），它从这里读我方和对手信息。
/// </summary>
public class RingMainUI : BaseUIForm
{
    /// <summary>
    /// 服务器时间减本机时间（秒），本机时间加上它即服务器时间
    /// </summary>
    public static long TimeDiff;

    private static RingMainUI _instance;
    public static RingMainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RingMainUI();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    private GTextField name1;
    private GTextField rank_num1;
    private GTextField zhong_zhanli_num1;
    private GTextField jifen_num;
    private GTextField fight_num;
    private GList select_list;
    private GButton fightButton;
    /// <summary>
    /// conf is replaced on each showing. It supplies the type, arena type, phase and id sent with
    /// both requests.
    /// </summary>
    private CompetitionConfig conf;
    private PvpFightInfos matches;
    private PvpFightInfo curSelectData; //当前选中对手

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "leitai_select").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        name1 = contentPane.GetChild("name1").asTextField;
        rank_num1 = contentPane.GetChild("rank_num1").asTextField;
        zhong_zhanli_num1 = contentPane.GetChild("zhong_zhanli_num1").asTextField;
        jifen_num = contentPane.GetChild("jifen_num").asTextField;
        fight_num = contentPane.GetChild("fight_num").asTextField;
        select_list = contentPane.GetChild("select_list").asList;
        select_list.itemRenderer = ListItemIndex;
        select_list.numItems = 0;
        fightButton = contentPane.GetChild("bt_fight").asButton;
        fightButton.onClick.Set(StartFightHandler);
        contentPane.GetChild("return").onClick.Set(() => UIManager.Instance.CloseOrReturnUIForms("RingMainUI"));
        contentPane.GetChild("shop").onClick.Set(() => UIManager.Instance.ShowUIForms("RingShop", (int)MallType.Arena));
    }

    protected override void OnShowExec()
    {
        base.OnShowExec();
        // 今天（Arena.WeekDay）的擂台赛配置
        conf = Singleton<AllPvpConfig>.Instance.Arena.GetCompetitionConfig(Singleton<AllPvpConfig>.Instance.Arena.WeekDay);
        // Clearing the selection sets UserID to 0, which StartFightHandler treats as no opponent
        // chosen; the fight button is greyed to match.
        curSelectData = default(PvpFightInfo);
        fightButton.grayed = true;
        // The keys pt, at and ap carry the PVP type, arena type and phase, in the same order as
        // the values list.
        Singleton<HttpHelper>.Instance.CommonRequest<PvpFightInfos>("InterfaceQpApi/GetPVPChallengeList.aspx", OnGetMatchList,
            new List<string>() { "pt", "at", "ap" },
            new List<object>() { conf.PVPTypes, conf.ArenaType, conf.ArenaPhase }
        );
    }

    private void OnGetMatchList(HttpConvert result)
    {
        // On a non-zero code the server message is shown and the page keeps whatever it showed
        // before.
        if (result.code != 0)
        {
            TipsBox.Instance.ShowTipsBox(result.msg);
            return;
        }
        matches = (PvpFightInfos)result.data;
        name1.text = matches.OwnInfo.NickeName;
        rank_num1.text = matches.OwnInfo.Ranking.ToString();
        zhong_zhanli_num1.text = matches.OwnInfo.TotalCombatStrength.ToString();
        jifen_num.text = matches.OwnInfo.RemainderIntegral.ToString();
        fight_num.text = matches.OwnInfo.RemainderToKen.ToString();
        select_list.numItems = FishingUtility.GetListCount(matches.ChallengeList);
    }

    /// <summary>
    /// Each row gets its opponent, the config's type, phase and id, the player's own rank, a zero,
    /// and ListItemClick as its selection callback.
    /// </summary>
    private void ListItemIndex(int index, GObject item)
    {
        ((ContestFightItem)item).SetData(matches.ChallengeList[index], conf.PVPTypes, conf.ArenaPhase, conf.ID, matches.OwnInfo.Ranking, 0, ListItemClick);
    }

    private void ListItemClick(PvpFightInfo data)
    {
        curSelectData = data;
        fightButton.grayed = false;
    }

    private void StartFightHandler()
    {
        // This UserID check, not the grey look of the button, is what stops a request when no
        // opponent is chosen.
        if (curSelectData.UserID == 0)
        {
            return;
        }
        // Sends the opponent's id, the config fields and both current ranks, the player's first,
        // under the keys acuid, pt, at, ap, sid, ur and cr.
        Singleton<HttpHelper>.Instance.CommonRequest<RingStartChallenges>("InterfaceQpApi/ArenaCompetition/StartChallenges.aspx", OnStart,
            new List<string>() { "acuid", "pt", "at", "ap", "sid", "ur", "cr" },
            new List<object>() { curSelectData.UserID, conf.PVPTypes, conf.ArenaType, conf.ArenaPhase, conf.ID, matches.OwnInfo.Ranking, curSelectData.Ranking }
        );
    }

    private void OnStart(HttpConvert result)
    {
        if (result.code != 0)
        {
            TipsBox.Instance.ShowTipsBox(result.msg);
            return;
        }
        // The loading form takes its arguments by position: PVP type, own info, chosen opponent,
        // then the server's challenge-start data.
        UIManager.Instance.ShowUIForms("leitai_loading", conf.PVPTypes, matches.OwnInfo, curSelectData, (RingStartChallenges)result.data);
    }
}
