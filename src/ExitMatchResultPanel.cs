/*
 * Popup shown after match settlement with this round's score, the total score, the rank and
 * upgradeRank. OnFormShown reads a MatchCalculate from the first element of the data array. When
 * isEnd is true only the close button is visible; otherwise exit and continue are shown. Close and
 * exit share one handler, which closes this form and the battle form and sends a match abort when
 * FishNetwork exists. Continue only closes this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class ExitMatchResultPanel : BaseUIForm
{
    public static ExitMatchResultPanel _instance;
    public static ExitMatchResultPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ExitMatchResultPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("MatchPackage", "End_Result").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        this.rank=contentPane.GetChild("time").asTextField;
        this.rank_up=contentPane.GetChild("UpRank").asTextField;
        // These child names contain spaces and must match the component names exactly.
        this.s_to=contentPane.GetChild("Total integral").asTextField;
        this.s_sh=contentPane.GetChild("This integral").asTextField;
        this.BtnClose=contentPane.GetChild("bt_close").asButton;
        this.BtnExit=contentPane.GetChild("bt_out").asButton;
        this.BtnContinue=contentPane.GetChild("bt_ontinue").asButton;
        this.BtnClose.onClick.Set(new EventCallback1(close));
        this.BtnExit.onClick.Set(new EventCallback1(close));
        this.BtnContinue.onClick.Set(new EventCallback1(close_me));
    }
    private void close(EventContext ed)
    {
        
            UIManager.Instance.CloseOrReturnUIForms(UIName.ExitMatchResultPanel);
            UIManager.Instance.CloseOrReturnUIForms(UIName.FishingBattleUI);
            // Without a network object the forms still close, but no abort is sent.
            if (Network.FishNetwork != null)
            {
                Network.FishNetwork.SendNetWorkMessage(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT());
            }
     
    }
    /// <summary>
    /// Leaves the battle form open.
    /// </summary>
    private void close_me(EventContext ed)
    {

        UIManager.Instance.CloseOrReturnUIForms(UIName.ExitMatchResultPanel);

    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        object[] objs = this.data as object[];
        if (objs != null)
        {
            if (objs.Length >= 1)
            {
                if (objs[0] is MatchCalculate)
                {
                    MatchCalculate msg = (MatchCalculate)objs[0];
  
                    // If isEnd is true, only close is offered; if false, exit or continue.
                    this.BtnClose.visible= msg.isEnd;
                    this.BtnExit.visible= !msg.isEnd;
                    this.BtnContinue.visible =!msg.isEnd;
                    // s_sh gets this round's score and s_to the history maximum.
                    this.s_sh.text=msg.score.ToString();
                    this.s_to.text=msg.historyMaxScore.ToString();
                    this.rank_up.text=msg.upgradeRank.ToString();
                    this.rank.text=msg.rank.ToString();
                }

            }
        }
    }
    GTextField rank;
    GTextField rank_up;
    GTextField s_to;
    GTextField s_sh;
    GButton BtnClose;
    GButton BtnExit;
    GButton BtnContinue;

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm(UIName.ExitMatchResultPanel);
    }
}
