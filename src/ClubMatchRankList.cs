/*
 * Each open clears the list and sends one request for guild scores in the arena phase of the first
 * competition config. RankCallback then sizes the list to the returned rows and writes rank, guild
 * name and points into each child by position.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 公会争霸战盟积分排行（"gvg_ranklist"）：当期各公会的名次、名称和总积分。
/// </summary>
public class ClubMatchRankList : BaseUIForm
{
    private GList rankList;

    private static ClubMatchRankList instance;
    public static ClubMatchRankList Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClubMatchRankList();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "gvg_ranklist").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        rankList = content.GetChild("ItemList").asList;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("gvg_ranklist");
        });
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Cleared first, so an error reply leaves an empty list rather than the last result.
        rankList.numItems = 0;
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        // Both the phase and the user id are read when the form opens, and only the first
        // CompetitionConfig entry is consulted.
        string ap = CgInfo.baseConfig.CompetitionConfig[0].ArenaPhase.ToString();
        List<string> paramList = CgInfo.GetParamList("uid", "ap", "pi", "ps");
        // Only a single request is made, with pi "1" and ps "100", and every row it returns is all
        // that is shown.
        List<string> valueList = CgInfo.GetParamList(uid, ap, "1", "100");
        Singleton<HttpHelper>.Instance.RequestSameCommond<rankingGongPoints>("InterfaceQpApi/TradeUnionCompetition/Rankings/TradeUnionIntegralRanking.aspx", RankCallback, paramList, valueList);
    }

    private void RankCallback(HttpConvert hc)
    {
        if (hc.code != 0)
        {
            TipsBox.Instance.ShowTipsBox(hc.msg);
            return;
        }
        rankingGongPoints data = (rankingGongPoints)hc.data;
        rankList.numItems = data.DataList.Count;
        // No itemRenderer is set, so the rows are filled here. With a plain list, setting numItems
        // leaves that many children, which keeps child i matched to DataList[i].
        for (int i = 0; i < rankList.numChildren; i++)
        {
            GComponent item = rankList.GetChildAt(i).asCom;
            item.GetChild("rankText").asTextField.text = data.DataList[i].Ranking.ToString();
            item.GetChild("club_name").asTextField.text = data.DataList[i].TradeUnionName;
            item.GetChild("jifen").asTextField.text = data.DataList[i].Integral.ToString();
        }
    }
}
