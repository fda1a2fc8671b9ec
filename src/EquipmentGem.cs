using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;

/// <summary>
/// Inlay screen: a category switch list drives the equipment list; the picked item shows its card
/// and its three sockets, and the picked socket lists the gems of its colour. A gem opens
/// EquipmentGemTips, which sets it in that socket or takes the set one out.
/// </summary>
public class EquipmentGem : GComponent
{
    private GList switchList;
    private GList equipmentList;
    private GList socketList;
    private GList gemList;
    private EquipmentStrengthenItem equipment;
    private GObject gemNo;

    /// <summary>
    /// One-based category index, 1..3, as on the forge and strengthen pages.
    /// </summary>
    private int selectIndex = 1;
    private int clickNumber;
    private int socketIndex;
    private EquipmentInfo selef;
    private List<EquipmentInfo> equipmentInfoList;
    private List<string[]> spots = new List<string[]>();
    private List<GemData> gemDataList;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        switchList = GetChild("switch3").asList;
        equipmentList = GetChild("equipment_list3").asList;
        socketList = GetChild("zhulin_list").asList;
        gemList = GetChild("gem_list").asList;
        equipment = (EquipmentStrengthenItem)GetChild("equipment3");
        gemNo = GetChild("gem_no");
        GetChild("help").onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("GemSetHelp");
        });
        switchList.itemRenderer = RenderSwitchItem;
        switchList.numItems = 3;
        equipmentList.itemRenderer = RenderEquipmentItem;
        equipmentList.SetVirtual();
        socketList.itemRenderer = RenderSocketItem;
        gemList.itemRenderer = RenderGemItem;
    }

    public void Show(int type = 1)
    {
        selectIndex = type;
        clickNumber = 0;
        socketIndex = 0;
        selef = null;
        gemList.numItems = 0;
        UIUtility.Instance.ClickButton(switchList.GetChildAt(selectIndex - 1).asButton);
    }

    private void RenderSwitchItem(int index, GObject obj)
    {
        obj.asCom.GetChild("title").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + index).msg;
        obj.asCom.GetChild("title2").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + index).msg;
        obj.onClick.Set(() =>
        {
            selectIndex = index + 1;
            clickNumber = 0;
            socketIndex = 0;
            selef = null;
            RefreshEquipmentList();
        });
    }

    /// <summary>
    /// Reloads the category's items and picks the one picked before (by UserEid), or the first.
    /// </summary>
    public void RefreshEquipmentList()
    {
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<EquipmentInfo>>("InterfaceQpApi/Equipment/EquipmentList.aspx", (HttpConvert info) =>
        {
            if (info.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(info.msg);
                return;
            }
            equipmentInfoList = (List<EquipmentInfo>)info.data;
            if (equipmentInfoList == null || equipmentInfoList.Count == 0)
            {
                equipmentList.numItems = 15;
                equipment.SetData(null);
                socketList.numItems = 0;
                gemList.numItems = 0;
                gemNo.visible = true;
                return;
            }
            equipmentList.numItems = equipmentInfoList.Count % 5 == 0 ? equipmentInfoList.Count + 15 : (equipmentInfoList.Count / 5 + 1) * 5 + 15;
            for (int i = 0; selef != null && i < equipmentInfoList.Count; i++)
            {
                if (selef.UserEid == equipmentInfoList[i].UserEid)
                {
                    clickNumber = i;
                }
            }
            equipmentList.ScrollToView(clickNumber < 5 ? 0 : clickNumber - 5);
            UIUtility.Instance.ClickButton((EquipmentIcon)equipmentList.GetChildAt(equipmentList.ItemIndexToChildIndex(clickNumber)));
        }, new List<string> { "type", "combineType", "pi", "ps" }, new List<object> { selectIndex, 3, 1, 200 });
    }

    private void RenderEquipmentItem(int index, GObject obj)
    {
        EquipmentIcon item = (EquipmentIcon)obj;
        if (equipmentInfoList != null && index < equipmentInfoList.Count)
        {
            item.SetData(index, equipmentInfoList[index], SelectItem);
        }
        else
        {
            item.SetNull();
        }
    }

    private void SelectItem(int index)
    {
        clickNumber = index;
        selef = equipmentInfoList[index];
        equipment.SetData(selef);
        spots.Clear();
        spots.Add(selef.Soket1.Split('|'));
        spots.Add(selef.Soket2.Split('|'));
        spots.Add(selef.Soket3.Split('|'));
        socketList.numItems = 3;
        RequestGemList();
    }

    /// <summary>
    /// A socket is locked while the item is below the grade (field 2) and, at that grade, below
    /// the level (field 3) it opens at.
    /// </summary>
    private bool IsLocked(int index)
    {
        int grade = int.Parse(spots[index][2]);
        return selef.EquipmentGrade < grade || (selef.EquipmentGrade == grade && selef.Levels < int.Parse(spots[index][3]));
    }

    /// <summary>
    /// The gem set in socket index (GrooveType is one-based), or null.
    /// </summary>
    private EquipmentGemData GetSocketGem(int index)
    {
        if (selef.EquipmentNoteList == null)
        {
            return null;
        }
        return selef.EquipmentNoteList.Find(g => g.GrooveType == index + 1 && g.ID != 0);
    }

    private void RenderSocketItem(int index, GObject obj)
    {
        EquipmentGemItem item = (EquipmentGemItem)obj;
        item.selected = index == socketIndex;
        item.SetData(index, GetSocketGem(index), spots[index][1], IsLocked(index), int.Parse(spots[index][2]), int.Parse(spots[index][3]), OnSocketClick);
    }

    /// <summary>
    /// Picks the socket and lists its colour's gems; a socket with a gem also opens that gem to
    /// take it out.
    /// </summary>
    private void OnSocketClick(int index)
    {
        socketIndex = index;
        socketList.numItems = 3;
        RequestGemList();
        EquipmentGemData gem = GetSocketGem(index);
        if (gem != null)
        {
            UIManager.Instance.ShowUIForms("EquipmentGemTips", 1, gem.ID, gem, selef.UserEid, socketIndex + 1);
        }
    }

    /// <summary>
    /// The gems of the picked socket's colour; a locked socket lists none.
    /// </summary>
    private void RequestGemList()
    {
        if (IsLocked(socketIndex))
        {
            gemList.numItems = 0;
            gemNo.visible = true;
            return;
        }
        Singleton<HttpHelper>.Instance.CommonRequestAsync<GemDataList>("InterfaceQpApi/Equipment/EquipmentSpiritList.aspx", (HttpConvert convert) =>
        {
            if (convert.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(convert.msg);
                return;
            }
            gemDataList = ((GemDataList)convert.data).DataList;
            gemList.numItems = gemDataList.Count;
            gemNo.visible = gemDataList.Count == 0;
        }, new List<string>() { "type", "spiritgroove", "showtype", "pi", "ps" }, new List<object>() { spots[socketIndex][1], 1, 1, 1, 96 });
    }

    private void RenderGemItem(int index, GObject obj)
    {
        EquipmentGemSetItem item = (EquipmentGemSetItem)obj;
        item.SetData(index, gemDataList[index], OnGemClick);
    }

    private void OnGemClick(int index)
    {
        UIManager.Instance.ShowUIForms("EquipmentGemTips", 1, gemDataList[index].EUserNoteId, GetSocketGem(socketIndex), selef.UserEid, socketIndex + 1);
    }
}
