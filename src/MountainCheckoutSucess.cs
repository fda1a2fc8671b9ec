/*
 * Shows the success popup after a gate is cleared. SetData stores the gate id, the total time and
 * two reward lists, and OnFormShown writes the time, the checkpoint label and the cell counts of
 * the task and bonus lists; both list renderers go through OnRender. OnInit starts two UI effects
 * once, when the view is built. The continue button closes the popup and asks the server for a
 * later gate. The return button closes it and aborts the match, or closes the battle UI when there
 * is no network object.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class MountainCheckoutSucess : BaseUIForm
{
    public GTextField timeText;
    private GList content, awardsList;
    private GTextField _Checkpoint;
    List<peakReward> taskAwardList, bonusAwardList;
    int totalTime, gateID;

    static MountainCheckoutSucess _instance;
    public static MountainCheckoutSucess Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MountainCheckoutSucess();
                _instance.FormMode = UIFormMode.Popup;
            }
                return _instance;
        }
    }
    /// <summary>
    /// Arguments are positional: gate id, total time, task rewards, bonus rewards. Each one is
    /// stored only if it is supplied, so a shorter argument list keeps the earlier values for the
    /// rest.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0 )
        {
            gateID = (int)arvgs[0];
        }
        if(arvgs.Length >1)
        {
            totalTime = (int)arvgs[1];
        }
        if (arvgs.Length >2)
        {
            taskAwardList = (List<peakReward>)arvgs[2];
        }
        if (arvgs.Length > 3)
        {
            bonusAwardList =(List<peakReward>)arvgs[3];
        }
    }
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "end_Success").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        timeText = contentPane.GetChild("time").asTextField;
        content = contentPane.GetChild("n38").asList;
        awardsList = contentPane.GetChild("n52").asList;
        _Checkpoint = contentPane.GetChild("Checkpoint").asTextField;
        _Checkpoint.visible = true;

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_chuangguancg_sg", contentPane.GetChild("effect1").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 0, 0), false, true);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_chuangguancg", contentPane.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 0, 0), false, true);

        contentPane.GetChild("return").onClick.Set(()=> { OnClose(); if (Network.FishNetwork != null) Network.FishNetwork.SendNetWorkMessage(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT()); else UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI"); });
        contentPane.GetChild("bt_ontinue").onClick.Set(DoNext);
        content.itemRenderer = OnContentRenderer;
        awardsList.itemRenderer = OnAwardListRenderer;
    }
    /// <summary>
    /// Both reward lists must have been supplied by some SetData call before the form shows,
    /// because their Count is read here. The label uses gateID + 1, so gate 2 shows 3.
    /// </summary>
    protected override void OnFormShown()
    {
        base.OnFormShown();

        timeText.text = totalTime.ToString();
        content.numItems = taskAwardList.Count;
        awardsList.numItems = bonusAwardList.Count;
        string str = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(397).msg, gateID + 1);
        _Checkpoint.text = str;
    }
    
    void OnContentRenderer(int index, GObject item)
    {
        OnRender(item, taskAwardList[index]);
    }
    void OnAwardListRenderer(int index, GObject item)
    {
        OnRender(item, bonusAwardList[index]);
    }

    void OnRender(GObject item,peakReward award)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(award.rewardPropId);
        item.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        item.asCom.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
        item.asCom.GetChild("num1").asTextField.text = award.rewardPropNum.ToString();
    }
    /// <summary>
    /// Every time the form is hidden, it also calls RemoveUIForm with its own name.
    /// </summary>
    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("MountainCheckoutSucess");
    }

    void OnClose()
    {
        UIManager.Instance.CloseOrReturnUIForms("MountainCheckoutSucess");
    }

    void DoNext()
    {
        Debug.Log("继续下一场七彩神峰挑战");
        OnClose();
        // GateId is two past qcsfLayer, with IsUntil true; for example, layer 4 sends 6.
        Network.FishNetwork.SendNetWorkMessage(new CMD_C_GateSuccess_Next() { IsUntil = true, GateId = FishingBattleUI.qcsfLayer+2 });
    }
}
