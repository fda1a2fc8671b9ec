/*
 * Shows the failure popup for a mountain gate. The caller passes the reward list through SetData,
 * and OnFormShown renders one list cell per reward and fills the checkpoint label. Its two buttons
 * close the popup and then either ask the server for the next gate or abort the match. The form is
 * a lazily created singleton, and both handlers read the current layer from
 * FishingBattleUI.qcsfLayer rather than from stored data.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class MountainCheckoutFail : BaseUIForm
{
    private static MountainCheckoutFail _instance;
    private GList gift;
    private GObject bt_ontinue;
    private GTextField _Checkpoint;
    private List<peakReward> rewardList = new List<peakReward>();
    public static MountainCheckoutFail Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MountainCheckoutFail();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public MountainCheckoutFail()
    {
    }


    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "End_Failed").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        gift = (contentPane.GetChild("gift")).asList;
        gift.itemRenderer = OnGiftlistItemRenderer;
        _Checkpoint = contentPane.GetChild("Checkpoint").asTextField;
        _Checkpoint.visible = true;
        bt_ontinue = contentPane.GetChild("bt_ontinue");
        bt_ontinue.onClick.Set(QuitMountain);
        contentPane.GetChild("return").onClick.Set(ReturnScore);
    }

    /// <summary>
    /// When present, the first argument must be a List&lt;peakReward&gt;. A call with no arguments
    /// empties the list, so the next showing renders no reward cells.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            rewardList = (List<peakReward>)arvgs[0];
        }else
        {
            rewardList.Clear();
        }
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        // Setting numItems makes FairyGUI call OnGiftlistItemRenderer once for each reward index.
        // The format text from string-table entry 397 is filled with qcsfLayer + 1, so layer 4
        // shows 5.
        gift.numItems = rewardList.Count;
        string str = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(397).msg, FishingBattleUI.qcsfLayer + 1);
        _Checkpoint.text = str;

    }

    void OnGiftlistItemRenderer(int index, GObject item)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(rewardList[index].rewardPropId);
        item.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        item.asCom.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
        GTextField text = item.asCom.GetChild("num1").asTextField;
        peakReward gift = rewardList[index];
        text.text = gift.rewardPropNum.ToString();
    }

    static void QuitMountain()
    {
        Debug.Log("继续挑战 " + FishingBattleUI.qcsfLayer);
        UIManager.Instance.CloseOrReturnUIForms("MountainCheckoutFail");
        // GateId is the layer after the current one, with IsUntil false; for example, qcsfLayer 4
        // sends GateId 5. The success form's DoNext sends qcsfLayer + 2 with IsUntil true instead.
        Network.FishNetwork.SendNetWorkMessage(new CMD_C_GateSuccess_Next() { IsUntil = false, GateId = FishingBattleUI.qcsfLayer + 1 });
    }
    static void ReturnScore()
    {
        UIManager.Instance.CloseOrReturnUIForms("MountainCheckoutFail");
        // When Network.FishNetwork is null the abort message cannot be sent, so the battle UI is
        // closed directly instead.
        if (Network.FishNetwork != null)
            Network.FishNetwork.SendNetWorkMessage(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT());
        else
            UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
    }

}
