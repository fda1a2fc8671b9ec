/*
 * Shows battery models in a looping virtual FairyGUI list, enlarges the items near the viewport
 * centre, and fills two text fields with the name and CE of the selected entry. The constructor
 * wires the item renderer and the scroll handler. SetData stores the entries, sets the item count
 * and scrolls, which calls OnShowItemRenderer for each visible ModelView. It then calls OnScroll
 * to apply scales and texts. infos and currentSelectIndex are shared between the renderer and the
 * scroll handler.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class DragModelComp
{
    private GList     m_GList;
    private GTextField m_TxtModelName;
    private GTextField m_TxtBatteryLevel;
    private List<PvpBatteryInfo> infos;
    private int          currentSelectIndex;
    private List<int>    ceList;
    
    public DragModelComp(GList glist,GTextField txtModelName,GTextField m_TxtModel)
    {
        m_GList = glist;
        m_TxtModelName = txtModelName;
        m_TxtBatteryLevel = m_TxtModel;
        glist.itemRenderer = OnShowItemRenderer;

        glist.SetVirtualAndLoop();
        glist.scrollPane.onScroll.Add(OnScroll);
    }

    public void SetData(List<PvpBatteryInfo> _infos)
    {
        infos = _infos;
        int len = 0;
        if (_infos != null)
        {
            // Pads the caller's own list up to three entries with empty infos. For example, one
            // entry gives len 2 and two entries are appended, while five entries give len -2 and
            // nothing is added.
            len = 3 - _infos.Count;
            for (int i = 0; i < len; i++)
            {
                infos.Add(new PvpBatteryInfo());
            }
        }

        int length = _infos != null ? _infos.Count : 3;
        // Dragging is allowed only when the caller supplied at least three real entries; padded or
        // null data leaves the list fixed.
        m_GList.touchable = _infos != null && _infos.Count >= 3 && len <= 0;
        m_GList.numItems = length;
        m_GList.ScrollToView(length - 1);
        // Called directly so the scales and texts match the starting position before any scroll
        // event.
        OnScroll();
    }

    void OnShowItemRenderer(int index, GObject item)
    {
        ModelView model = (ModelView) item;

        if (infos != null)
        {
            PvpBatteryInfo info = infos[index];
            List<EquipmentInfo> equipments = null;
            if (info.Equipments != null)
            {
                equipments = PvpEquipments.Parse(info.Equipments);
            }

            // A BatteryID of 0 marks a padding slot, which is shown as an empty model.
            if (info.BatteryID != 0)
            {
                model.LoadModel(info.BatteryID, null,equipments, new Vector3(0, -2, 10), new Vector3(10, 180, 1));
            }
            else
            {
                model.Reset();
            }
        }
        else
        {
            model.Reset();
        }
    }

    void OnScroll()
    {
        //缩放 和 能量
        float mid = m_GList.scrollPane.posX + m_GList.viewWidth / 2;
        for (int i = 0, cnt = m_GList.numChildren; i < cnt; i++)
        {
            GObject child = m_GList.GetChildAt(i);
            float dist    = Mathf.Abs(mid - child.x - child.width / 2);
            if (dist > child.width)
            {
                child.SetScale(1, 1);
            }
            else
            {
                // Grows linearly up to 1.24 at the centre. A distance of half the item width gives
                // 1.12, and anything beyond one width stays at 1.
                float scale = 1 + (1 - dist / child.width) * 0.24f;
                child.SetScale(scale, scale);
            }
        }

        // Treats the item after the first visible one as selected, wrapped by numItems for the
        // loop.
        var temp = (m_GList.GetFirstChildInView()+1) % m_GList.numItems;
        if (currentSelectIndex != temp)
        {
            currentSelectIndex = (m_GList.GetFirstChildInView() + 1) % m_GList.numItems;

            Debug.Log("当前选中 infos 索引为："+currentSelectIndex);

            if (infos != null)
            {
                if (infos[currentSelectIndex].BatteryID != 0)
                {
                    CannonTable table = LoadTables.GetInstance().GetValue<CannonTable>(infos[currentSelectIndex].BatteryID);
                    // Level divided by 10, rounded up: 20 gives 2, 25 gives 3.
                    int level = infos[currentSelectIndex].Level % 10 == 0 ? infos[currentSelectIndex].Level / 10 : infos[currentSelectIndex].Level / 10 + 1;
                    m_TxtModelName.text = UIUtility.Instance.GetQualityCannonName(level, table.cannonName, true);
                    m_TxtBatteryLevel.text = infos[currentSelectIndex].CE.ToString();
                }
                else
                {
                    
                    // Empty slots show a dash and a CE of 0.
                    m_TxtModelName.text = "——";
                    m_TxtBatteryLevel.text = "0";
                }
            }
        }
    }
}
