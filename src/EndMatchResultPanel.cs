/*
 * Popup showing the final ranking of a quick match. OnFormShown expects its data to be an object
 * array whose first element is a CMD_S_MATCH_QUICK_END_NTF. It takes the rank list sorted by rank
 * and sizes the virtual list, whose renderer fills one EndMatchResultItem per row. SetPrize is
 * then called per position to add prize text and, for ranks 1 to 3, a result effect. Closing also
 * closes the battle UI and clears fishing state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class EndMatchResultPanel : BaseUIForm
{
    public static EndMatchResultPanel _instance;
    public static EndMatchResultPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EndMatchResultPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "End_matchResult").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        this.contentPane.GetChild("bt_close").asButton.onClick.Set(new EventCallback0(this.close));
        this.rankList=this.contentPane.GetChild("rankList").asList;
        this.rankList.itemRenderer = this.renderListItem;
        this.rankList.SetVirtual();
        this.SuccessAct=this.contentPane.GetChild("SuccessAct").asGraph;
    }
        List<MatchQuickRankInfo> items;
        GList rankList;
        GGraph SuccessAct;
        protected override void OnFormShown()
        {
            base.OnFormShown();
            object[] objs = this.data as object[];
            // Any other data leaves the list as it was.
            if (objs != null)
            {
                if (objs.Length >= 1)
                {
                    if (objs[0] is CMD_S_MATCH_QUICK_END_NTF)
                    {
                        CMD_S_MATCH_QUICK_END_NTF msg = (CMD_S_MATCH_QUICK_END_NTF)objs[0];
                        items = msg.data.GetSortedRankInfo();//按排名排序
                        this.rankList.numItems=items.Count;
                    }
                }
            }
        }

        void renderListItem(int index, GObject obj)
        {
            EndMatchResultItem item = (EndMatchResultItem)obj;
            item.setRank(items[index]);
        }

        /// <summary>
        /// pos is passed to GetChildAt, the list's displayed child index. rank picks the effect
        /// prefab, e.g. rank 2 plays ui_bisaijieguo_2 inside SuccessAct.
        /// </summary>
        public void SetPrize(int pos, string prizeNode, int rank)
        {
            EndMatchResultItem item= (EndMatchResultItem)this.rankList.GetChildAt(pos);
            item.SetPrize(prizeNode);
            if (rank >= 1 && rank <= 3)
            {
                UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_bisaijieguo_"+rank,this.SuccessAct, Vector3.zero,  f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero,false,false);
            }
        }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm(UIName.EndMatchResultPanel);
    }


    /// <summary>
    /// Closing the result also leaves the match: the battle form is closed and fishing state
    /// cleared.
    /// </summary>
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIName.EndMatchResultPanel);
        UIManager.Instance.CloseOrReturnUIForms(UIName.FishingBattleUI);
        FishingUtility.ClearFishing();
    }
}
