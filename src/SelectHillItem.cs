/*
 * A button item in the list of hunting grounds. SetData fills it with a group's icon, its
 * combat-power range, its cannon limit and its reward props. The start button is grayed when the
 * player's range from SelectHill does not overlap the group's range. A click on a grayed button
 * shows a mismatch tip; otherwise the item's index is passed to the callback it was given.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

/// <summary>
/// 选择场景单个item
/// </summary>
public class SelectHillItem : GButton {
    private GLoader icon;
    private GTextField zhanli01;
    private GTextField zhanli02;
    private GButton tips;
    private GList rewardList;
    private GTextField bullet;
    private GButton startBtn;
    private int index;
    private Action<int> callback;
    private HoleData holeData;
    private GroupImageTable groupImageTable;
    
    public SelectHillItem()
    {
        
    }

    public override void ConstructFromXML(XML xml) {
        base.ConstructFromXML(xml);
        this.icon = this.GetChild("icon").asLoader;
        this.zhanli01 = this.GetChild("zhanli_num01").asTextField;
        this.zhanli02 = this.GetChild("zhanli_num02").asTextField;
        this.tips = this.GetChild("help").asButton;
        this.rewardList = this.GetChild("gift_list").asList;
        this.bullet = this.GetChild("paobei_num").asTextField;
        this.rewardList.itemRenderer = RewardListItemRenderer;
        this.startBtn = this.GetChild("go").asButton;
        this.tips.onClick.Set(ViewFishList);
        this.startBtn.onClick.Set(EnterRoomClick);
    }

    /// <summary>
    /// 设置充能场信息
    /// </summary>
    public void SetData(int idx,MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem data,HoleData holeData,Action<int> callback)
    {
        this.index = idx;
        // The group id is the key for both the image table here and the cannon-limit table below.
        this.groupImageTable = LoadTables.GetInstance().GetValue<GroupImageTable>(data.GroupID);
        this.icon.url = $"ui://RoomPackage/{groupImageTable.GroupImage}";
        this.zhanli01.text = data.pk.lMinCe.ToString();
        this.zhanli02.text = data.pk.lMaxCe.ToString();
        this.callback = callback;
        this.holeData = holeData;
        // numItems makes RewardListItemRenderer run for each index, so holeData must be set on the
        // line above.
        this.rewardList.numItems = this.holeData.propKindIDList.Count;
        Dictionary<int, object> limitDic = LoadTables.GetInstance().GetDict<CannonLimitTable>();
        // The indexer throws if the cannon-limit table has no entry for this group.
        this.bullet.text = ((CannonLimitTable)limitDic[(int)data.GroupID]).Max.ToString();
        this.startBtn.grayed = false;
        // Grayed when the ranges do not overlap. For example, a player range of 100–200 against a
        // group minimum of 250 gives 200 < 250, so the button is grayed.
        if(SelectHill.Instance.maxFight < data.pk.lMinCe || SelectHill.Instance.minFight > data.pk.lMaxCe)
        { 
            this.startBtn.grayed = true; 
        }
    }

    private void RewardListItemRenderer(int idx,GObject item)
    {
        //设置单个item
        var holder = item.asCom;
        PropTable data = LoadTables.GetInstance().GetValue<PropTable>(holeData.propKindIDList[idx].propKindID);
        holder.GetChild("icon").asLoader.url = $"ui://HuluUi/{data.Pic}";
        holder.GetChild("box").asLoader.url = $"ui://BagPackage/pz_box{data.Quality}";
        // Set, rather than add, replaces the old handler, so a recycled list item keeps only the
        // prop it now shows.
        holder.onClick.Set(() => {
            TipsBox.Instance.ShowItemTipsPanel(data); 
        });
    }

    /// <summary>
    /// 打开奖励查看窗口
    /// </summary>
    private void ViewFishList()
    {
        UIManager.Instance.ShowUIForms("FishList",new object[]{groupImageTable.GroupName,groupImageTable.GroupID});
    }

    /// <summary>
    /// 进入房间
    /// </summary>
    private void EnterRoomClick()
    {
        // The grayed flag doubles as the lock: the button stays clickable, and a click only shows
        // the tip.
        if (this.startBtn.grayed) {
            TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>((int)Game_String_ID.FightNotMatch).msg);
            return;
        }
        callback.Invoke(index);
    }
}
