/*
 * Runs a popup where the player places owned batteries into count_num battle slots aimed at a
 * recommended combat-power range. Callers pass the settings through SetData before showing.
 * OnFormShown resets the slots, fetches the owned batteries and fills both lists. Clicks, drag and
 * drop, and the one-click Select all edit the shared CurSelectBattery map, keyed by slot index,
 * and then call ShowCountCE to sum the power and gray the start button outside the range. Select
 * picks the largest fitting set of batteries through CombinationUtil. Start runs the caller's
 * callback, and FightCannons or SelectCannons return the chosen ids.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



/// <summary>
/// 选择娃 弹出层
/// </summary>
public class SelectBattery : BaseUIForm
{

    /// <summary>
    /// 娃个数    1 - 4
    /// </summary>
    private int count = 1;



    /// <summary>
    /// 当前选择的娃 id
    /// </summary>
    private Dictionary<int, BatteryData> curSelectBattery = new Dictionary<int, BatteryData>();

    /// <summary>
    /// 当前选择的娃
    /// </summary>
    public Dictionary<int, BatteryData> CurSelectBattery
    {
        get
        {
            return curSelectBattery;
        }
        set
        {
            curSelectBattery = value;
        }
    }

    /// <summary>
    /// 回调函数 （需要一个回调函数就赋值）
    /// </summary>
    System.Action callback;
    //fgui控件
    private GList batteryList; // 所有娃列表
    private GButton selectBtn; // 一键选择按钮
    private GButton startBtn; // 开始按钮，没有战力优势时禁用开始按钮
    private GTextField titleFild; // 标题字段（显示要选择的娃个数）
    private GTextField RecommendFild; // 战力推荐字段 （显示推荐战力区间）
    private GTextField countFild; // 战力总数字段 （显示战力总和）
    private GList CurList; // 选中的娃列表
    private GTextField RecommendTittle; // 出战提示标题（显示要出战的娃个数）
    private GTextField Tips; // 提示字段 战力不足 和过高

    /// <summary>
    /// Holds the number of battle slots from SetData. Keys 0 to count_num-1 of CurSelectBattery are
    /// recreated on every showing.
    /// </summary>
    private int count_num;
    /// <summary>
    /// Both bounds are kept as text and parsed with long.Parse at each check, so they must be
    /// numeric. An empty MaxRecommendCE means no upper bound.
    /// </summary>
    private string RecommendCE, MaxRecommendCE; // 推荐战力，最大推荐战力
    private static SelectBattery instance;
    public static SelectBattery Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SelectBattery();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    /// <summary>
    /// 拥有的娃
    /// </summary>
    List<BatteryData> AllBatterys;
    /// <summary>
    /// 拖动的娃的信息
    /// </summary>
    BatteryData MoveBattery = null;
    /// <summary>
    /// 拖动的娃的视图 ，
    /// </summary>
    SelectBatteryItem ItemView = null;
    /// <summary>
    /// Holds the slot cell a drag started from when type is 2; a drop on another slot writes into
    /// it.
    /// </summary>
    SelectFinishBatteryItem FinishItemView = null;
    /// <summary>
    /// 1 从拥有的娃列表拖动
    /// 2 从出战列表拖动
    /// </summary>
    private int type = 1;

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void OnInit()
    {
        // 创建包，并添加到ui树上
        this.contentPane = UIPackage.CreateObject("RoomPackage", "select_wa").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        // 从Xml找出控件
        GComponent component = contentPane.GetChild("Content").asCom;
        batteryList = component.GetChild("role_list").asList;
        selectBtn = component.GetChild("yijian").asButton;
        startBtn = component.GetChild("ok").asButton;
        titleFild = component.GetChild("wa_tip").asTextField;
        RecommendFild = component.GetChild("zhanli_num1").asTextField;
        countFild = component.GetChild("zhanli_num").asTextField;
        CurList = component.GetChild("role_list1").asList;
        RecommendTittle = component.GetChild("zhanli_tip").asTextField;
        Tips = component.GetChild("tips_word").asTextField;


        // Both lists render lazily through these renderers whenever their numItems is set.
        batteryList.itemRenderer = LoadItemData;
        CurList.itemRenderer = SetCurFightBattry;

        // 关闭按钮
        GComponent img = component.GetChild("frame").asCom;
        GComponent cloeBtn = img.GetChild("closeButton").asCom;
        cloeBtn.onClick.Set(close);

        // 设置开始按钮事件监听
        startBtn.onClick.Set(Start);
        selectBtn.onClick.Set(Select);

    }
    /// <summary>
    /// Reads its arguments by position: slot count, minimum power, the count used for the prompt
    /// title (default 1) and maximum power (default empty, meaning unbounded). If an argument is
    /// missing, count_num or RecommendCE keeps the value from the previous call.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        if (arvgs.Length > 0)
        {
            // 总的个数
            count_num = (int)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            // 战力下限
            RecommendCE = arvgs[1].ToString();
        }

        if (arvgs.Length > 2)
        {
            count = (int)arvgs[2];
        }
        else
        {
            count = 1;
        }
        // 战力上限
        if (arvgs.Length > 3)
        {
            MaxRecommendCE = arvgs[3].ToString();

        }
        else
        {
            MaxRecommendCE = string.Empty;
        }

    }
    /// <summary>
    /// Stores the action that Start runs once the selection passes its checks.
    /// </summary>
    public void SetCallBack(System.Action _callback)
    {
        callback = _callback;
    }
    /// <summary>
    /// 返回战斗炮台的Id 数组
    /// </summary>
    /// <returns></returns>
    public int[] FightCannons()
    {
        // Reads the slots by key from 0 to Count-1 and skips empty ones, so the ids come back in
        // slot order with gaps closed; for example, slots [A, null, C] give [A.id, C.id].
        List<int> vs = new List<int>();
        if (CurSelectBattery != null)
        {
            for (int i = 0; i < CurSelectBattery.Count; i++)
            {
                if (CurSelectBattery[i] != null)
                {
                    vs.Add(CurSelectBattery[i].id);
                }
            }
        }
        return vs.ToArray();
    }
    /// <summary>
    /// Returns four entries in every case where it returns: the chosen ids in dictionary order,
    /// then zeros. For example, two chosen batteries give [a, b, 0, 0].
    /// </summary>
    public int[] SelectCannons()
    {
        List<int> ids = new List<int>();
        foreach (var item in CurSelectBattery.Values)
        {
            if (item != null)
            {
                ids.Add(item.id);
            }
        }
        int[] Cannon = new int[4];
        for (int i = 0; i < ids.Count; i++)
        {
            Cannon[i] = ids[i];
        }

        return Cannon;
    }
    /// <summary>
    /// 重写一下面板刷新前的操作
    /// </summary>
    protected override void OnFormShown()
    {
        base.OnFormShown();

        // Power starts at 0, so the tip checks below compare 0 with the range before anything is
        // chosen.
        countFild.text = "0";

        // Shows "min-max", or just min when no maximum was given.
        RecommendFild.text = MaxRecommendCE != string.Empty ? RecommendCE + "-" + MaxRecommendCE : RecommendCE;

        if (count_num == 1)
        {
            titleFild.text = LoadTables.GetInstance().GetValue<Game_StringTable>(375).msg;
        }
        else
        {
            titleFild.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(370).msg, count_num);
        }
        // 战力过多过少也要提示

        if (MaxRecommendCE != string.Empty && long.Parse(countFild.text) > long.Parse(MaxRecommendCE))
        {
            Tips.text = LoadTables.GetInstance().GetValue<Game_StringTable>(465).msg; // 您的战力过高
        }
        else if (long.Parse(countFild.text) < long.Parse(RecommendCE))
        {
            Tips.text = LoadTables.GetInstance().GetValue<Game_StringTable>(464).msg;// 您的战力不足
        }

        // Recreates every slot key with a null value, so later lookups by slot index always find
        // their key.
        CurSelectBattery.Clear();
        for (int i = 0; i < count_num; i++)
        {
            CurSelectBattery.Add(i, null);
        }

        // The owned list is filled only when this reply arrives; until then AllBatterys still
        // holds the previous showing's data, or null.
        Singleton<HttpHelper>.Instance.requestUID<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", (res) =>
        {
            AllBatterys = (List<BatteryData>)res.data;
            batteryList.numItems = AllBatterys.Count;
        }, MainUI.LoginMsg.dwUserID.ToString());

        CurList.numItems = count_num;

        int id = 0;
        // Only counts 1 to 3 have a prompt; any other count leaves id 0.
        switch (count)
        {
            case 1:
                id = 435; // 您要出战1只娃
                break;
            case 2:
                id = 436;// 您要出战2只娃
                break;
            case 3:
                id = 454;// 您要出战3只娃
                break;
        }
        RecommendTittle.text = LoadTables.GetInstance().GetValue<Game_StringTable>(id).msg;
    }
    /// <summary>
    /// 拥有的娃 （要是拥有的娃列表）
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    void LoadItemData(int index, GObject item)
    {
        // Renders one owned battery and wires its drag and click handlers. The click handler
        // toggles the battery in or out of the battle slots.
        SelectBatteryItem itemView = (SelectBatteryItem)item;
        itemView.SetData(index, AllBatterys[index]);
        // 设置 每个GButton 可拖动
        itemView.draggable = itemView.Battery.lockflag == 1;
        // Starts a drag from the owned list. It records source type 1, the data and the cell,
        // which the slot drop handler reads afterwards.
        itemView.onDragStart.Set((context) =>
        {
            type = 1;
            context.PreventDefault();
            MoveBattery = itemView.Battery;
            this.ItemView = itemView;
            // 必须要是get出来的 不然item就已经被重置了
            DragDropManager.inst.StartDrag(this, itemView.BatteryUrl, itemView.BatteryUrl, (int)context.data);
        });
        itemView.onClick.Set(() =>
        {
            if (itemView.Battery.lockflag != 1)
            {
                TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(373).msg);
                return;
            }
            // i counts slots that were already filled when the loop reached them. It equals
            // count_num only when every slot was full before this click; for example, 3 full slots
            // give i = 3, the full-slots tip shows, and the battery stays unselected.
            int i = 0;
            // Places an unselected battery in the first empty slot. The ContainsValue check stops
            // the same battery from filling a second slot later in the loop.
            if (!itemView.IsFight)
            {
                //查看有没有空位 放索引
                for (int j = 0; j < count_num; j++)
                {
                    if (CurSelectBattery[j] != null)
                    {
                        i++;
                    }
                    if (CurSelectBattery[j] == null && !CurSelectBattery.ContainsValue(itemView.Battery))
                    {
                        CurSelectBattery[j] = itemView.Battery;
                        CurList.numItems = count_num;
                        itemView.SetState(true);
                        ShowCountCE();
                    }
                }
            }
            else
            {
                // Empties whichever slot holds this same battery instance and clears its
                // highlight.
                for (int j = 0; j < count_num; j++)
                {
                    if (CurSelectBattery[j] != null && CurSelectBattery[j] == itemView.Battery)
                    {

                        CurSelectBattery[j] = null;
                        CurList.numItems = count_num;
                        itemView.SetState(false);
                        ShowCountCE();
                        i--;
                    }
                }
            }
            if (i == count_num)
            {
                TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(372).msg);
            }
        });
    }
    /// <summary>
    /// 出战的娃 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    void SetCurFightBattry(int index, GObject item)
    {
        SelectFinishBatteryItem finishItemView = (SelectFinishBatteryItem)item;
        finishItemView.SetData(index, CurSelectBattery[index]);
        // Starts a drag from a slot. It records source type 2 and the source slot cell for the
        // drop handler.
        finishItemView.onDragStart.Set((context) =>
        {
            type = 2;
            context.PreventDefault();
            MoveBattery = finishItemView.Battery;
            this.FinishItemView = finishItemView;
            // 必须要是get出来的 不然item就已经被重置了
            DragDropManager.inst.StartDrag(this, finishItemView.BatteryUrl, finishItemView.BatteryUrl, (int)context.data);
        });
        finishItemView.onDrop.Set((context) =>
        {
            // A character dropped from the owned list replaces this slot's current occupant, so
            // that occupant's highlight in the owned list is cleared first. A character already
            // placed in another slot moves here: that slot is emptied first.
            if (type == 1 && CurSelectBattery.ContainsValue(MoveBattery))
            {
                for (int j = 0; j < count_num; j++)
                {
                    if (CurSelectBattery[j] == MoveBattery)
                    {
                        CurSelectBattery[j] = null;
                        ((SelectFinishBatteryItem)CurList.GetChildAt(j)).SetData(j, null);
                    }
                }
            }
            // For an owned drag, the battery previously in the target slot loses its highlight in
            // the owned list (matched by id), and the dragged cell gains it.
            if (type == 1 && !CurSelectBattery.ContainsValue(MoveBattery))
            {
                for (int i = 0; i < AllBatterys.Count; i++)
                {
                    if (CurSelectBattery[finishItemView.Index] != null && AllBatterys[i].id == CurSelectBattery[finishItemView.Index].id)
                    {
                        SelectBatteryItem batteryItem = (SelectBatteryItem)batteryList.GetChildAt(i);
                        batteryItem.SetState(false);
                    }
                }
                ItemView.SetState(true);
            }
            else if (type == 2)
            {
                // For a slot-to-slot drag, the target's battery moves into the source slot, so the
                // two swap. For example, dragging A from slot 0 onto B in slot 1 leaves B in 0 and
                // A in 1.
                CurSelectBattery[this.FinishItemView.Index] = finishItemView.Battery;
                this.FinishItemView.SetData(this.FinishItemView.Index, finishItemView.Battery);
            }
            finishItemView.SetData(finishItemView.Index, MoveBattery);
            CurSelectBattery[finishItemView.Index] = MoveBattery;
            ShowCountCE();
        });
        // Clicking a slot empties it and unhighlights its battery in the owned list, matched by
        // id.
        finishItemView.onClick.Set(() =>
        {
            for (int i = 0; i < AllBatterys.Count; i++)
            {
                if (CurSelectBattery[finishItemView.Index] != null && AllBatterys[i].id == CurSelectBattery[finishItemView.Index].id)
                {
                    SelectBatteryItem batteryItem = (SelectBatteryItem)batteryList.GetChildAt(i);
                    batteryItem.SetState(false);
                }
            }
            finishItemView.SetNull();
            CurSelectBattery[finishItemView.Index] = null;
            ShowCountCE();
        });
    }


    /// <summary>
    /// 一键选择娃
    /// </summary>
    void Select()
    {
        #region  组合算法

        // Candidates are the owned batteries with lockflag 1, sorted by total power, highest
        // first, so the returned indices refer to this sorted copy.
        List<BatteryData> AllBattrysCpoy = new List<BatteryData>();
        for (int i = 0; i < AllBatterys.Count; i++)
        {
            if (AllBatterys[i].lockflag == 1)
            {
                AllBattrysCpoy.Add(AllBatterys[i]);
            }
        }
        AllBattrysCpoy.Sort((a, b) =>
        {
            return b.TotalCE() - a.TotalCE();
        });

        long recommendMin = long.Parse(RecommendCE);
        long recommendMax = MaxRecommendCE != string.Empty ? long.Parse(MaxRecommendCE) : long.MaxValue;
        // An empty result means no combination fits the range, so the current slots are left
        // untouched.
        List<int> CEContribution = RandomContribution(AllBattrysCpoy, recommendMin, recommendMax);
        if (CEContribution.Count == 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(470).msg);// 请选择娃
            return;
        }
        // Clears every slot, then fills slots from 0 onward with the found batteries in
        // combination order.
        for (int i = 0; i < count_num; i++)
        {
            CurSelectBattery[i] = null;
        }
        List<int> ids = new List<int>();
        for (int i = 0; i < CEContribution.Count; i++)
        {
            CurSelectBattery[i] = AllBattrysCpoy[CEContribution[i]];
            ids.Add(AllBattrysCpoy[CEContribution[i]].id);
        }
        // Highlights exactly the owned entries whose id was chosen and clears all the others.
        for (int i = 0; i < AllBatterys.Count; i++)
        {
            SelectBatteryItem batteryItem = (SelectBatteryItem)batteryList.GetChildAt(i);
            batteryItem.SetState(ids.Contains(AllBatterys[i].id));
        }
        CurList.numItems = CEContribution.Count;
        ShowCountCE();
        #endregion

    }


    /// <summary>
    /// 自动选择出战的娃
    /// </summary>
    void AutoSelect()
    {
        // Takes the count_num strongest owned batteries by position. A slot is left empty when
        // that battery's lockflag is not 1; the method does not skip ahead to the next battery. It
        // needs at least count_num owned batteries.
        List<BatteryData> AllBattrysCpoy = new List<BatteryData>();
        AllBattrysCpoy.AddRange(AllBatterys);
        AllBattrysCpoy.Sort((a, b) =>
        {
            return b.TotalCE() - a.TotalCE();
        });
        for (int i = 0; i < count_num; i++)
        {
            if (AllBattrysCpoy[i].lockflag == 1)
            {
                CurSelectBattery[i] = AllBattrysCpoy[i];
            }
            else
            {
                CurSelectBattery[i] = null;
            }
        }
        for (int i = 0; i < AllBatterys.Count; i++)
        {
            SelectBatteryItem batteryItem = (SelectBatteryItem)batteryList.GetChildAt(i);
            batteryItem.SetState(false);
        }
        for (int i = 0; i < count_num; i++)
        {
            if (CurSelectBattery[i] != null)
            {
                for (int j = 0; j < AllBatterys.Count; j++)
                {
                    if (AllBatterys[j].id == CurSelectBattery[i].id)
                    {
                        SelectBatteryItem batteryItem = (SelectBatteryItem)batteryList.GetChildAt(j);
                        batteryItem.SetState(true);
                    }
                }
            }
        }

        CurList.numItems = count_num;
        ShowCountCE();

    }

    /// <summary>
    /// 开始按钮事件监听
    /// </summary>
    private void Start()
    {
        // A grayed button means the sum is outside the range, so the press is ignored.
        if (startBtn.grayed)
        {
            return;
        }
        // Requires slot 0 to be filled, whatever the other slots hold.
        if (CurSelectBattery[0] == null)
        {
            TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(371).msg);
            return;
        }
        if (callback != null)
        {
            if (count == 2 && long.Parse(countFild.text) < long.Parse(RecommendCE) && long.Parse(countFild.text) > long.Parse(MaxRecommendCE))
            {
                TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(437).msg); // 最有战斗力才能准备
                return;
            }
            callback.Invoke();
        }
    }
    /// <summary>
    /// 显示出战队伍的战力 并判断优势
    /// </summary>
    void ShowCountCE()
    {
        // Sums power over all slots and shows the sum. It grays start when the sum is above a
        // given maximum or below the minimum. For example, a range of 100-300 with slots of 120
        // and 200 gives 320, which is grayed with the too-high tip.
        int CE = 0;

        for (int i = 0; i < count_num; i++)
        {
            if (CurSelectBattery[i] != null)
            {
                CE = CE + CurSelectBattery[i].TotalCE();
            }
        }
        countFild.text = CE.ToString();
        if (MaxRecommendCE != string.Empty)
        {
            startBtn.grayed = long.Parse(countFild.text) > long.Parse(MaxRecommendCE) || long.Parse(countFild.text) < long.Parse(RecommendCE);
            if (long.Parse(countFild.text) > long.Parse(MaxRecommendCE))
            {
                Tips.text = LoadTables.GetInstance().GetValue<Game_StringTable>(465).msg; // 您的战力过高
            }
            else if (long.Parse(countFild.text) < long.Parse(RecommendCE))
            {
                Tips.text = LoadTables.GetInstance().GetValue<Game_StringTable>(464).msg;// 您的战力不足
            }
        }
        else
        {
            startBtn.grayed = long.Parse(countFild.text) < long.Parse(RecommendCE);
            if (long.Parse(countFild.text) < long.Parse(RecommendCE))
            {
                Tips.text = LoadTables.GetInstance().GetValue<Game_StringTable>(464).msg;// 您的战力不足
            }
        }
        // The tip is visible only while start is grayed, so text left over from an earlier check
        // stays hidden once the sum is in range.
        Tips.visible = startBtn.grayed;
    }

    // 战力组成   min --- max 
    List<int> RandomContribution(List<BatteryData> batterys, long min, long max = Int64.MaxValue)
    {
        // Works on power values, not on batteries. It tries sizes from count_num down to 1; for
        // each size it lists every combination, sorts them by sum descending and takes the first
        // whose sum lies within [min, max]. This prefers more batteries first, then the largest
        // fitting sum.
        List<int> dataCE = new List<int>();
        for (int i = 0; i < batterys.Count; i++)
        {
            dataCE.Add(batterys[i].TotalCE());
        }
        List<int> contribution = new List<int>();
        bool isEnough = false;
        // Once a fit is found, isEnough makes the remaining smaller sizes do nothing.
        for (int j = count_num; j >= 1; j--)
        {
            if (isEnough == false)
            {
                List<List<int>> comList = CombinationUtil.GetCombinationList(dataCE, j);
                //排序，排序方式让这列表最大的排前面。
                comList.Sort((a, b) =>
                {
                    return b.Sum() - a.Sum();
                });
                for (int i = 0; i < comList.Count; i++)
                {
                    // Contribution is rebuilt for each candidate. After a search with no fit it
                    // still holds the last candidate tried, but isEnough stays false and the
                    // result is empty.
                    contribution.Clear();
                    int sumCE = 0;
                    string s = "总战力排序后的组合：";
                    for (int k = 0; k < comList[i].Count; k++)
                    {
                        contribution.Add(comList[i][k]);
                        sumCE = sumCE + comList[i][k];
                        s = s + " " + comList[i][k];
                    }
                    s = s + " ,总战力: " + sumCE;
                    UnityEngine.Debug.Log(s);
                    if (sumCE >= min && sumCE <= max)
                    {
                        isEnough = true;
                        break;
                    }
                }
            }
        }
        // Maps each chosen value back to the first unused index with that power, so equal powers
        // map to different batteries. For example, powers [50,50,30] with the combination [50,50]
        // give indices 0 and 1.
        List<int> dataIndex = new List<int>();
        if (isEnough)
        {
            for (int t = 0; t < contribution.Count; t++)
            {
                for (int z = 0; z < batterys.Count; z++)
                {
                    if (!dataIndex.Contains(z) && batterys[z].TotalCE() == contribution[t])
                    {
                        dataIndex.Add(z);
                        break;
                    }
                }
            }
            UnityEngine.Debug.Log("--- 对应的最大娃个数: " + dataIndex.Count + " 战力区间：" + min + " - " + max);
            for (int k = 0; k < dataIndex.Count; k++)
            {
                UnityEngine.Debug.Log("  娃id分别为：" + batterys[dataIndex[k]].id + " ，战力：" + batterys[dataIndex[k]].TotalCE());
            }
        }
        return dataIndex;
    }

    #region 重写父类里面的占位方法

    /// <summary>
    /// 该面板释放时的事件
    /// </summary>
    protected override void OnFormHidden()
    {
        // Hiding removes the form from the UI manager under the same name that close() uses.
        UIManager.Instance.RemoveUIForm("SelectBattery");
         
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SelectBattery");
    }


    #endregion
}

internal class CombinationUtil
{
    /// <summary>
    /// 组合函数：从列表中取出 count 个元素的所有组合
    /// </summary>
    /// <param name="InvestList">要组合的列表</param>
    /// <param name="count">每个组合的元素个数</param>
    /// <returns></returns>
    public static List<List<T>> GetCombinationList<T>(List<T> InvestList, int count)
    {

        List<List<T>> list = new List<List<T>>();
        List<List<T>> ListList = null;
        List<T> tempList = null;
        T tempK;
        // Works on a copy, so removing elements in the loop leaves the caller's list intact.
        List<T> ListCopy = new List<T>(InvestList);
        int InvestCount = 0;
        if (InvestList != null)
            InvestCount = InvestList.Count;
        //特殊情况：如果选的数量和取数的数量相等 并且数量不为1的时候
        if (InvestCount == count && count != 1)
        {
            // When count equals the list size (and is not 1), the whole list copy is the only
            // combination.
            list.Add(ListCopy);
            return list;
        }
        // 特殊情况 当count =1时候，我们把当前list的每个元素分别作为子集即可
        if (count == 1)
        {
            // With count 1, each element becomes its own one-element combination, in list order.
            foreach (var item in ListCopy)//遍历
            {
                tempList = new List<T>();
                tempList.Add(item);
                list.Add(tempList);
                tempList = null;
            }
            return list;
        }
        //一般情况
        for (int i = 0; i <= InvestCount - count; i++)
        {
            // Each pass takes the current first element, joins it to every (count-1)-combination
            // of the remaining elements, then drops it. For example, [a,b,c] with count 2 gives
            // [a,b], [a,c], [b,c]. A count larger than the list size runs no passes and returns an
            // empty list.
            tempK = ListCopy[0];//取出第一个元素
            ListCopy.RemoveAt(0); //从集合中删除
            ListList = GetCombinationList(ListCopy, count - 1);
            //将取出来的数添加到List<List<T>>
            for (int j = 0; j < ListList.Count; j++)
            {
                tempList = new List<T>();
                tempList.Add(tempK);
                tempList.AddRange(ListList[j]); //和ListList[j]生成的子集组合一起
                list.Add(tempList);
                tempList = null;
            }
        }
        return list;
    }
}
