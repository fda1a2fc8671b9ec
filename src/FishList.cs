/*
 * Popup that lists the fish of one group, ordered by multiplier, together with that group's cannon
 * range. OnInit builds the group-to-fish index once from FishTable. SetData stores the title and
 * group id, and OnOpen reads them, so SetData must run before OnOpen for the values to be fresh.
 * RendererFish reads the list that OnOpen selected.
 */
using System.Collections.Generic;
using FairyGUI;
using System;

public class FishList:BaseUIForm
{
    GTextField calculate;
    GList fishList;
    GTextField title;
    List<FishTable> list;
    private static FishList _inst;
    int groupId;
    string _title;
    /// <summary>
    /// Creates the single instance lazily and marks it as a popup form.
    /// </summary>
    public static FishList Instance
    {
        get
        {
            if(_inst == null)
            {
                _inst = new FishList();
                _inst.FormMode = UIFormMode.Popup;
            }              
            return _inst;
        }
    }
    Dictionary<int, List<FishTable>> fishTableList;
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Argument 0 is the title. Argument 1 must be a boxed int group id, or the cast throws.
        if (arvgs.Length > 0)
        {
            _title = arvgs[0].ToString();
        }
        if (arvgs.Length > 1)
        {
            groupId = (int)arvgs[1];
        }
    }
    protected override void OnInit()
    {
        base.OnInit();
        fishTableList = new Dictionary<int, List<FishTable>>();
        var dict = LoadTables.GetInstance().GetDict<FishTable>();
        // A fish is added under every non-zero ComeOutSence value, so it can appear in several
        // groups.
        foreach(FishTable fish in dict.Values)
        {
            for(int i = 0; i < fish.ComeOutSence.Count; i++)
            {
                if (fish.ComeOutSence[i] != 0)
                {
                    if (!fishTableList.ContainsKey(fish.ComeOutSence[i]))
                    {
                        fishTableList.Add(fish.ComeOutSence[i], new List<FishTable>());
                    }
                    fishTableList[fish.ComeOutSence[i]].Add(fish);
                }               
            }
        }
        foreach(var fish in fishTableList)
        {
            // Sorts each group by multiple, ascending: multiples 20, 5, 10 become 5, 10, 20.
            fish.Value.Sort(delegate (FishTable x, FishTable y) { return x.multiple - y.multiple; });
        }
        contentPane = UIPackage.CreateObject("GameuiPackage", "fish_list").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent ui = contentPane.GetChild("Content").asCom;
        fishList = ui.GetChild("fishList").asList;
        title = ui.GetChild("title").asTextField;
        calculate = ui.GetChild("bei_num").asTextField;
        ui.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        fishList.itemRenderer = RendererFish;
        fishList.SetVirtual();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        var cannonLimitDict = LoadTables.GetInstance().GetDict<CannonLimitTable>();
        // groupId must have a CannonLimitTable entry. Its Min and Max fill string 161.
        calculate.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(161).msg, ((CannonLimitTable)cannonLimitDict[groupId]).Min, ((CannonLimitTable)cannonLimitDict[groupId]).Max);
        title.text = _title;
        // list is assigned only when the group has fish. Otherwise the count is 0, so RendererFish
        // is never called with a stale list.
        if (fishTableList.ContainsKey(groupId))
        {
            list = fishTableList[groupId];
            fishList.numItems = list.Count;
        }
        else
        {
            fishList.numItems = 0;
        }
    }

    void RendererFish(int index ,GObject obj)
    {
        FishListItem item = (FishListItem)obj;
        item.SetData(list[index]); ;
    }

    protected override void OnDestroy()
    {
        UIManager.Instance.RemoveUIForm("FishList");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("FishList");
    }
}
