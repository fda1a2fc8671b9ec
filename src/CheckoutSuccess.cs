/*
 * Runs the popup shown after a gate is won. SetData stores the group row and the gate result, and
 * OnInit builds the controls once. OnShowAfter fills three target rows and resets three closed
 * boxes. Clicking a box removes all box clicks and plays the opening. Two seconds later
 * SetPrizeData shows the chosen prize card and then swaps every box for its goods. When
 * rewardPropId is 0, the boxes are skipped and the rewards are listed directly. curPuzzle, prize
 * and openEffect carry state between the click, the timer and the cleanup in NullPrize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using Random = UnityEngine.Random;

public class CheckoutSuccess : BaseUIForm
{
    /// <summary>
    /// Created lazily on first access and marked as a popup form.
    /// </summary>
    private static CheckoutSuccess instance = null;

    private FairyGUI.GButton close;
    private FairyGUI.GButton retutn;
    private FairyGUI.GList targetList;
    private FairyGUI.GTextField time;

    //关卡信息
    private CMD_S_UserGateInfos info;
    private GroupList_GateTable group;

    private List<FairyGUI.GObject> boxes = new List<FairyGUI.GObject>();
    private List<PrizeGridItem> goods = new List<PrizeGridItem>();

    private FairyGUI.GComponent curPuzzle;

    private FairyGUI.GComponent prize;

    private GameObject openEffect;
    private FairyGUI.GTextField nullPrize;

    public CheckoutSuccess() { }

    public static CheckoutSuccess Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CheckoutSuccess();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Expects a group table id and a CMD_S_UserGateInfos. With fewer arguments, group and info
        // keep their earlier values.
        if (arvgs.Length > 1)
        {
            group = LoadTables.GetInstance().GetValue<GroupList_GateTable>((int)arvgs[0]);
            info = (CMD_S_UserGateInfos)arvgs[1];
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ChapterPackage", "ChckoutSuccess").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        close = contentPane.GetChild("close").asButton;
        retutn = contentPane.GetChild("return").asButton;
        targetList = contentPane.GetChild("targetList").asList;
        time = contentPane.GetChild("time").asTextField;
        nullPrize = contentPane.GetChild("n3").asTextField;

        //初始化Box 和 Goods
        for (int i = 0; i < 3; i++)
        {
            // Assumes the package holds box1 to box3 and goods1 to goods3, with each goods item
            // built as a PrizeGridItem.
            boxes.Add(contentPane.GetChild("box" + (i + 1)));
            goods.Add((PrizeGridItem)contentPane.GetChild("goods" + (i + 1)));
        }

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_chuangguancg_sg", contentPane.GetChild("effect1").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_chuangguancg", contentPane.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
        retutn.onClick.Set(OnReturnSelect);

        targetList.itemRenderer = TargetListItemRenderer;
    }

    private void BoxState()
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            boxes[i].visible = true;
            // Playing t0 in reverse and stopping it at once returns the box to its unopened look
            // when the popup is shown again.
            boxes[i].asCom.GetTransition("t0").PlayReverse();
            boxes[i].asCom.GetTransition("t0").Stop();
            goods[i].visible = false;
        }
        // Removes any prize card or effect left from an earlier showing before the boxes become
        // clickable again.
        NullPrize();
        nullPrize.visible = true;
        BoxClick();
    }

    /// <summary>
    /// Box 绑定事件
    /// </summary>
    private void BoxClick()
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            OpenBox(i);
        }
    }

    /// <summary>
    /// 绑定事件
    /// </summary>
    /// <param name="i"></param>
    private void OpenBox(int i)
    {
        GComponent btn = boxes[i].asCom;
        btn.onClick.Set(delegate ()
        {
            // Clearing every box's click first lets only one box be opened per showing.
            BoxStateClear();

            curPuzzle = btn;
            nullPrize.visible = false;
            curPuzzle.GetTransition("t0").Play(delegate
            {
                openEffect = UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_boxopen_2", curPuzzle.GetChild("box_light").asGraph, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
            });

            // Fires once after 2 seconds and passes the box index as the parameter.
            FairyGUI.Timers.inst.Add(2, 1, SetPrizeData, i);
        });
    }

    private void SetPrizeData(object obj)
    {
        prize = UIPackage.CreateObject("HuluUi", "prize_show").asCom;
        prize.position = curPuzzle.position;
        contentPane.AddChild(prize);

        //设置数据
        List<RewardInfo> list = info.SetRewardAt((int)obj);

        PropTable proprrop = LoadTables.GetInstance().GetValue<PropTable>(list[(int)obj].propId);

        GComponent icon = prize.GetChild("prize").asCom;

        icon.GetChild("prize_icon").asLoader.url = string.Format("ui://HuluUi/{0}", proprrop.Pic);
        icon.GetChild("name").asTextField.text = proprrop.PropName;
        icon.GetChild("count").asTextField.text = list[(int)obj].Num.ToString();
        // Quality 0 gets a plain frame. Any other quality picks a numbered frame, so 3 becomes
        // pz_box3.
        if(proprrop.Quality == 0)
        {
            icon.GetChild("box").asLoader.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            icon.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", proprrop.Quality);
        }

        prize.GetTransition("t0").Play(delegate
        {
            NullPrize();
            for (int i = 0; i < goods.Count; i++)
            {
                boxes[i].visible = false;
                goods[i].visible = true;
                bool isTrue = i == (int)obj;
                // The opened box's goods gets flags false, true and the other two get true, false.
                goods[i].SetData(list[i].propId, list[i].Num, !isTrue, isTrue);
                FairyGUI.Timers.inst.Remove(SetPrizeData);
            }
        });
    }

    /// <summary>
    /// 取消事件
    /// </summary>
    private void BoxStateClear()
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            boxes[i].asCom.onClick.Clear();
        }
    }

    /// <summary>
    /// 清除开启效果
    /// </summary>
    private void NullPrize()
    {
        // Destroys the prize card's GameObject and the open effect, then clears the fields so
        // later calls skip them.
        if (prize != null)
        {
            GameObject.Destroy(prize.displayObject.gameObject);
            contentPane.RemoveChild(prize, true);
            prize = null;
        }

        if (openEffect != null)
        {
            GameObject.Destroy(openEffect);
            openEffect = null;
        }
    }

    protected override void OnShowAfter()
    {
        // Setting the count to 3 makes the list call TargetListItemRenderer for rows 0, 1 and 2.
        targetList.numItems = 3;
        BoxState();

        nullPrize.text = LoadTables.GetInstance().GetValue<Game_StringTable>(400).msg;

        if (info.rewardPropId == 0)
        {
            nullPrize.visible = true;
            nullPrize.text = LoadTables.GetInstance().GetValue<Game_StringTable>(327).msg;
            for (int i = 0; i < goods.Count; i++)
            {
                boxes[i].visible = false;
                // Example: rewardInfoNum 2 shows goods 0 and 1 and hides goods 2.
                if (i < info.rewardInfoNum)
                {
                    goods[i].visible = true;
                    goods[i].SetData(info.rewardInfos[i].propId, info.rewardInfos[i].Num, false, true);
                }
                else
                {
                    goods[i].visible = false;
                }
            }
        }
    }

    private void TargetListItemRenderer(int index, GObject item)
    {
        CheckoutTarget target = (CheckoutTarget)item;
        // Milliseconds become whole seconds. The value is the same on every row, so writing it
        // once per row is harmless.
        time.text = (info.timeMsec / 1000).ToString();

        // A row counts as met when starlevel exceeds its index. With starlevel 2, rows 0 and 1
        // pass and row 2 fails.
        bool isTrue = info.starlevel > index;

        if (index == 0)
        {
            target.SetData(isTrue, LoadTables.GetInstance().GetValue<Game_StringTable>(84).msg);
        }
        else if (index == 1)
        {
            // The time limits are stored in milliseconds and shown in whole seconds through string
            // entry 80.
            target.SetData(isTrue, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(80).msg, group.WinTime2 / 1000));
        }
        else if (index == 2)
        {
            target.SetData(isTrue, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(80).msg, group.WinTime3 / 1000));
        }
    }

    protected override void OnHide()
    {
        // Dropping the pending timer keeps SetPrizeData from running after the popup is gone.
        FairyGUI.Timers.inst.Remove(SetPrizeData);
        UIManager.Instance.RemoveUIForm("CheckoutSuccess");
    }

    private void OnReturnSelect()
    {
        UIManager.Instance.CloseOrReturnUIForms("CheckoutSuccess");
        // Reopens the chapter view, passing the group, 0 and the star level earned.
        UIManager.Instance.ShowUIForms("ChapterInfo", group, 0, info.starlevel);
    }
}
