/*
 * Chapter treasure box that shows progress toward its condition and lets the player claim it
 * normally or at triple value. UpdateState picks the icon and effect from the two received flags
 * and the progress, then writes the "num/condition" text. A click opens ItemDetailsPanel with
 * callbacks for both claim kinds. A successful reply sets the matching flag, refreshes the box,
 * closes the details panel and shows the gifts, tripled for the triple claim.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using UnityEngine;

public class ChapterReward : GComponent
{
    GLoader icon;
    GTextField state; //0/5
    /// <summary>
    /// True only once both Received and ThreeReceived are "Y"; while true, neither claim callback
    /// sends a request.
    /// </summary>
    bool isGet;
    int num;
    GGraph effect;

    ChapterRewardInfo dataInfo;

    public override void ConstructFromXML(XML xml)
    {
        icon = GetChild("icon").asLoader;
        state = GetChild("state").asTextField;
        effect = GetChild("effect").asGraph;
        onClick.Set(OnClick);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_boxopen_3", effect, new Vector3(0f, 0f, 1000f),
            new UnityEngine.Vector3(63f, 63f, 63f), new UnityEngine.Vector3(0f, 0f, 0f), false, true);
    }

    public void SetData(int _num, ChapterRewardInfo _info)
    {
        dataInfo = _info;
        num = _num;
        UpdateState();
    }

    void UpdateState()
    {
        // Three looks: both claims done shows goldbox3, condition met shows goldbox2 with the
        // effect, otherwise goldbox1.
        if (dataInfo.Received == "Y" && dataInfo.ThreeReceived == "Y") {
            icon.url = string.Format("ui://ChapterPackage/{0}", "goldbox3");
            isGet = true;
            effect.visible = false;
        } else {
            if (num >= dataInfo.Condition) {
                icon.url = string.Format("ui://ChapterPackage/{0}", "goldbox2");
                effect.visible = true;
            } else {
                icon.url = string.Format("ui://ChapterPackage/{0}", "goldbox1");
                effect.visible = false;
            }
            isGet = false;
        }
        // num itself is capped, e.g. progress 7 against condition 5 shows "5/5"; the capped value
        // still meets the condition, so claims stay allowed.
        if (num > dataInfo.Condition) {
            num = dataInfo.Condition;
        }
        state.text = string.Format("{0}/{1}", num, dataInfo.Condition);
    }

    public void PlayEffect()
    {
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_star_sanguang", GetChild("effect2").asGraph, new Vector3(0f, 0f, 1000f),
            f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, false);
    }

    void OnClick()
    {
        ItemDetailsPanel.Instance.setCallBack(new Action(ReceiveReward));
        ItemDetailsPanel.Instance.setCallBackTripleGet(new Action(ReceiveRewardTripleGet));
        // The details panel gets the gifts, whether the condition is met, both received flags, the
        // formatted condition text and the price.
        UIManager.Instance.ShowUIForms("ItemDetailsPanel", dataInfo.Gift, num >= dataInfo.Condition, dataInfo.Received == "Y",
            string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(197).msg, dataInfo.Condition),dataInfo.ThreeReceived=="Y",
            dataInfo.Price);
    }

    void ReceiveReward()
    {
        // Sent only when the condition is met and the box is not fully claimed; a box with only
        // Received set can still send this request.
        if (!isGet && num >= dataInfo.Condition) {
            Singleton<HttpHelper>.Instance.requestReceiveChapterReward<string>("InterfaceQpApi/Gate/GateReceiveTreasureBox.aspx",
                OnReceiveListSuccess,
                MainUI.LoginMsg.dwUserID.ToString(), dataInfo.ChapterId.ToString(), dataInfo.ChapterType.ToString(),
                dataInfo.Condition.ToString());
        }
    }

    void ReceiveRewardTripleGet()
    {
        if (!isGet && num >= dataInfo.Condition) {
            Singleton<HttpHelper>.Instance.requestReceiveChapterReward<string>("InterfaceQpApi/Gate/TriplePickup.aspx",
                OnTriplePickSuccess,
                MainUI.LoginMsg.dwUserID.ToString(), dataInfo.ChapterId.ToString(), dataInfo.ChapterType.ToString(),
                dataInfo.Condition.ToString());
        }
    }

    void OnTriplePickSuccess(HttpConvert convert)
    {
        if (convert.code == 0) {
            dataInfo.ThreeReceived = "Y";
            UpdateState();
            ItemDetailsPanel.Instance.SetPlayCloseAct(false);
            UIManager.Instance.CloseOrReturnUIForms("ItemDetailsPanel");
            // A new list is built with each count tripled, e.g. 2 becomes 6, so dataInfo.Gift
            // keeps its original amounts.
            System.Collections.Generic.List<Gift> gifts = new System.Collections.Generic.List<Gift>();
            for (int i = 0; i < dataInfo.Gift.Count; i++)
            {
                Gift gift = new Gift();
                gift.GiftID = dataInfo.Gift[i].GiftID;
                gift.GiftNOD = dataInfo.Gift[i].GiftNOD * 3;
                gifts.Add(gift);
            }
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
        }
        else {
            // Any non-zero code shows the server message and leaves the box as it was.
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void OnReceiveListSuccess(HttpConvert convert)
    {
        if (convert.code == 0) {
            dataInfo.Received = "Y";
            UpdateState();
            ItemDetailsPanel.Instance.SetPlayCloseAct(false);
            UIManager.Instance.CloseOrReturnUIForms("ItemDetailsPanel");
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", dataInfo.Gift);
        } else {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }
}
