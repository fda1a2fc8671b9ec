/*
 * Drives one gate button on a chapter map. SetData hides the button for an empty table row.
 * Otherwise it sets the lock state, icon and up to three stars, and binds a click that routes
 * through UIPanelBind to the dialogue or the panel form. For a reward, playAct records the start
 * positions and which star slots should fly, then starts a repeating timer on act. Each tick of
 * act handles one slot through the shared temp counter. After the last slot it shows a "+N" popup
 * and calls CancelAct, which stops the timer and hides the mask.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using DG.Tweening;

public class CheckPoint : GButton
{
    private GLoader icon;
    private GTextField title;
    private List<GObject> stars;
    private GGraph effect;

    private bool isLock;

    private int curStar;

    private int curId;

    /// <summary>
    /// Index of the next starActs slot that act handles; it goes back to 0 after the final tick.
    /// </summary>
    private int temp;

    /// <summary>
    /// Number of newly earned stars, shown in the "+N" popup.
    /// </summary>
    private int time;

    /// <summary>
    /// One flag per starActs slot, saying whether that slot's sprite flies on its tick.
    /// </summary>
    private List<bool> enables = new List<bool>();

    private ChapterReward reward;

    public override void ConstructFromXML(XML xml)
    {
        stars = new List<GObject>();
        icon = GetChild("icon").asLoader;
        title = GetChild("name").asTextField;
        stars.Add(GetChild("star1"));
        stars.Add(GetChild("star2"));
        stars.Add(GetChild("star3"));
        effect = GetChild("effect").asGraph;

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_guanka_1", effect, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
    }

    public void SetData(Gate gate, GroupList_GateTable group, Action action)
    {
        // A row equal to the type's default counts as empty, so the button is hidden and nothing
        // else is set.
        if(group.Equals(default(GroupList_GateTable)))
        {
            visible = false;
            return;
        }
        visible = true;

        curStar = 0;

        // Set replaces any earlier handler, so calling SetData again on a reused button does not
        // stack clicks.
        onClick.Set(delegate ()
        {
            if (!isLock)
            {
                //第1节第5关引导
                if (curStar == 0 && group.groupType != 2 && group.ChapterId == 1 && group.group == 5)
                {
                    UIUtility.Instance.DetectTriggerGuide(TriggerGuideUI.COMPULSORY_CONFIG[0], delegate
                    {
                        UIPanelBind(gate, group, action);
                    });
                }
                else
                    UIPanelBind(gate, group, action);
            }
        });

        title.text = group.groupName;

        // With no gate record, only chapter 1 group 1 of type 1 is open. Every other group is
        // locked and shows its IsFalse picture.
        if (gate == null)
        {
            if (group.ChapterId == 1 && group.group == 1 && group.groupType == 1)
            {
                isLock = false;
                icon.url = string.Format("ui://ChapterPackage/{0}", group.GatePic);
            }
            else
            {
                isLock = true;
                icon.url = string.Format("ui://ChapterPackage/{0}", group.IsFalse);
            }
        }
        else
        {
            curId = gate.GateId;
            isLock = false;
            icon.url = string.Format("ui://ChapterPackage/{0}", group.GatePic);

            curStar = gate.GateLevel;
        }


        // Assumes curStar is between 0 and 3, since stars holds three entries. For example,
        // curStar 2 shows star1 and star2 and hides star3.
        for (int i = 0; i < curStar; i++)
        {
            stars[i].visible = true;
        }
        for (int i = curStar; i < 3; i++)
        {
            stars[i].visible = false;
        }
        // The highlight shows only on an unlocked gate with no stars yet.
        effect.visible = !isLock && curStar == 0;
    }

    private void UIPanelBind(Gate gate, GroupList_GateTable group, Action action)
    {
        // A null gate, or a starless gate whose GroupType is not 2, opens ChapterDialogue. Any
        // gate with stars, or of type 2, opens ChapterPanel. The action callback runs after either
        // form is requested.
        if ((curStar == 0 && gate != null && gate.GroupType != 2) || gate == null)
        {
            UIManager.Instance.ShowUIForms("ChapterDialogue", gate, group);
        }
        else
        {
            UIManager.Instance.ShowUIForms("ChapterPanel", gate, group);
        }

        if (action != null)
            action();
    }

    public void playAct(int star, int otherStar, ChapterReward reward)
    {
        enables.Clear();
        for (int i = 0; i < ChapterInfo.Instance.starActs.Count; i++)
        {
            // Converts through global space so the sprite starts over this button's star inside
            // ChapterInfo's content pane.
            ChapterInfo.Instance.starActs[i].xy = ChapterInfo.Instance.contentPane.GlobalToLocal(stars[i].LocalToGlobal(Vector2.zero));
            // Example: with star 1, otherStar 2 and three slots, enables becomes false, true,
            // true, so two sprites fly and the popup reads "+2".
            if (i < star)
            {
                enables.Add(false);
            }
            else if (i < star + otherStar)
            {
                enables.Add(true);
            }
            else
            {
                enables.Add(false);
            }
        }

        this.reward = reward;
        time = otherStar;
        // A repeat count of 0 makes FairyGUI fire act every 0.5 s until CancelAct removes it.
        // Three slots take four ticks: one per slot and a final one for the popup.
        FairyGUI.Timers.inst.Add(0.5f, 0, act);
    }

    private void act(object obj)
    {
        if (temp < ChapterInfo.Instance.starActs.Count)
        {
            ChapterInfo.Instance.starActs[temp].visible = enables[temp];
            if (enables[temp])
            {
                // The tween callback runs after temp has moved on, so it captures a copy of the
                // current index.
                int index = temp;
                ChapterInfo.Instance.starActs[temp].visible = true;
                ChapterInfo.Instance.starActs[temp].TweenMove(ChapterInfo.Instance.contentPane.GlobalToLocal(reward.GetChild("n1").LocalToGlobal(Vector2.zero)), 0.3f).OnComplete(delegate ()
                {
                    ChapterInfo.Instance.starActs[index].visible = false;
                    // Sends the sprite back to its star and hides it once it has reached the
                    // reward.
                    ChapterInfo.Instance.starActs[index].xy = ChapterInfo.Instance.contentPane.GlobalToLocal(stars[index].LocalToGlobal(Vector2.zero));
                    reward.PlayEffect();
                });
            }
            temp += 1;
        }
        else
        {
            temp = 0;
            // The popup sits 30 units left of and 200 units above the reward's n1 child.
            UIManager.Instance.ShowUIForms(new AddNum(), AddNumType.commonStar, "+" + time, ChapterInfo.Instance.contentPane.GlobalToLocal(reward.GetChild("n1").LocalToGlobal(Vector2.zero)) + new Vector2(-30, -200));
            CancelAct();
        }
    }

    public void CancelAct()
    {
        FairyGUI.Timers.inst.Remove(act);
        ChapterInfo.Instance.Mask.visible = false;
    }

    /// <summary>
    /// curId is set only when SetData gets a gate. Otherwise it keeps its earlier value, which
    /// starts at 0.
    /// </summary>
    public int GateId { get { return curId; } }
}
