/*
 * Keeps the latest match results from the server and turns them into the current match result.
 * Quick-match notifications replace the sorted ranking list, and daily-match notifications replace
 * the stored score record. GetMatchCalculate reads these fields and checks the current room's game
 * genre to pick which source to use. ResetMatchRank clears all of it on entering a room, so the
 * next daily notification shows the score box and starts the countdown again.
 */
using FairyGUI;

/// <summary>
/// 捕鱼战斗界面：比赛中的成绩（快速赛的排行榜，每日赛的积分和倒计时）和返回时的本场成绩
/// </summary>
public partial class FishingBattleUI : BaseUIForm
{
    /// <summary>
    /// 快速赛排名：按名次显示在排行榜里
    /// </summary>
    private void ReceiveMatchQuickRank(CMD_S_MATCH_QUICK_RANK_NTF resData)
    {
        // Each notification replaces the whole list. Setting numItems makes the list redraw, which
        // only happens while the rank panel is open.
        quickRankInfos = resData.data.GetSortedRankInfo();
        go_MatchRank.visible = true;
        if (isRankOpen)
        {
            rankList.numItems = quickRankInfos.Count;
        }
    }

    /// <summary>
    /// 每日赛成绩：积分，第一次收到时显示积分框并开始倒计时
    /// </summary>
    private void ReceiveMatchDailyRank(CMD_S_MATCH_DAILY_RANK_NTF resData)
    {
        // The previous notification is kept before being overwritten, so both the last and the
        // current record are available.
        lastDailyRankNtf = dailyRankNtf;
        dailyRankNtf = resData;
        jfNum.text = resData.score.ToString();
        if (!isDailyRankShow)
        {
            isDailyRankShow = true;
            jfMc.visible = true;
            // Only the first notification after a reset starts the countdown. The leftTime of
            // later notifications is ignored.
            StartTaskTime(resData.leftTime);
        }
    }

    /// <summary>
    /// 进入房间时没有上一场比赛的成绩
    /// </summary>
    private void ResetMatchRank()
    {
        quickRankInfos = null;
        dailyRankNtf = lastDailyRankNtf = null;
        isRankOpen = isDailyRankShow = false;
        go_MatchRank.visible = MatchRank.visible = jfMc.visible = false;
    }

    /// <summary>
    /// 本场比赛现在的成绩：快速赛取排行榜里自己的一行和第一名的分数，每日赛取服务器下发的成绩
    /// </summary>
    private MatchCalculate GetMatchCalculate()
    {
        MatchCalculate calculate = new MatchCalculate();
        if (FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH)
        {
            if (dailyRankNtf != null)
            {
                calculate.score = dailyRankNtf.score;
                calculate.historyMaxScore = dailyRankNtf.historyMaxScore;
                calculate.upgradeRank = dailyRankNtf.upgradeRank;
                calculate.rank = dailyRankNtf.rank;
            }
        }
        else if (quickRankInfos != null && quickRankInfos.Count > 0)
        {
            // The first entry of the sorted list is the leader, and its score is used as the score
            // to beat.
            calculate.historyMaxScore = quickRankInfos[0].score;
            MatchQuickRankInfo mine = quickRankInfos.Find(info => info.chair_id == BulletCount.MyUniqueChairID);
            if (mine != null)
            {
                calculate.score = mine.score;
                calculate.rank = mine.rank;
                // For example, with 5 entries and own rank 2, upgradeRank is 3. If this player is
                // not in the list, score and rank keep their default values.
                calculate.upgradeRank = quickRankInfos.Count - mine.rank;
            }
        }
        return calculate;
    }
}
