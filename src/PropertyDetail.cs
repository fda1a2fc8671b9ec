/*
 * Popup form showing a battery's summed attributes from a list of PropertyData. SetData stores the
 * list and OnInit builds the pane. OnOpen writes sixteen totals and sizes three lists, which
 * render attribute indexes 0–3, 4–7 and 8–15 through PropertyDetailItem. The indexes 0–15 are
 * shared with UIUtility's sum and list helpers, so the text order and list offsets must stay in
 * step.
 */
using FairyGUI;
using System.Collections.Generic;
using System;
public class PropertyDetail : BaseUIForm
{
    private List<GTextField> txtAttrs;
    private GList llist;
    private GList llistright;
    private GList llistright2;
    private GTextField title_txt;
    private List<PropertyData> pds;
    private static PropertyDetail m_Instance;
    /// <summary>
    /// Created once on first use and set to popup mode before it is returned.
    /// </summary>
    public static PropertyDetail Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new PropertyDetail();
                m_Instance.FormMode = UIFormMode.Popup;
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Only the first argument is read. With no arguments pds keeps whatever list it held before,
    /// so OnOpen needs a list set at least once.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            pds = (List<PropertyData>)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        txtAttrs = new List<GTextField>();
        contentPane = UIPackage.CreateObject("HLTrainPackage", "tips_shuxin").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent con = contentPane.GetChild("Content").asCom;
        title_txt = con.GetChild("wuligj_title").asTextField;

        GButton btn_close = con.GetChild("frame").asCom.GetChild("closeButton").asButton;
        btn_close.onClick.Set(close);

        // The order of adds defines attribute indexes 0 to 15 for GetPropertySum, and the loop in
        // AttributeCalculation expects exactly sixteen.
        txtAttrs.Add(con.GetChild("shengmin").asTextField);
        txtAttrs.Add(con.GetChild("wuligj").asTextField);
        txtAttrs.Add(con.GetChild("wulify").asTextField);
        txtAttrs.Add(con.GetChild("fashufy").asTextField);
        txtAttrs.Add(con.GetChild("ts_baoji").asTextField);
        txtAttrs.Add(con.GetChild("ts_zhongji").asTextField);
        txtAttrs.Add(con.GetChild("ts_bisha").asTextField);
        txtAttrs.Add(con.GetChild("ts_huixin").asTextField);
        txtAttrs.Add(con.GetChild("shengminjc").asTextField);
        txtAttrs.Add(con.GetChild("wulijc").asTextField);
        txtAttrs.Add(con.GetChild("fashujc").asTextField);
        txtAttrs.Add(con.GetChild("baokanglv").asTextField);
        txtAttrs.Add(con.GetChild("jishulq").asTextField);
        txtAttrs.Add(con.GetChild("wulijs").asTextField);
        txtAttrs.Add(con.GetChild("fashujs").asTextField);
        txtAttrs.Add(con.GetChild("blood").asTextField);
        llist = con.GetChild("list1").asList;
        llistright = con.GetChild("list2").asList;
        llistright2 = con.GetChild("list3").asList;
        llist.itemRenderer = ListItemAttrRender;
        llistright.itemRenderer = ListItemRightAttrRender;
        llistright2.itemRenderer = ListItemRightAttrRender2;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        AttributeCalculation();
    }

    /// <summary>
    /// If the summed PA over all entries is 0, the title takes string 342; otherwise it takes 341.
    /// An empty list gives 0.
    /// </summary>
    void AttributeCalculation()
    {
        double sumPA = 0;
        for (int i = 0; i < pds.Count; i++)
        {
            sumPA += pds[i].PA;
        }
        title_txt.text = sumPA == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(342).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(341).msg;
        for (int i = 0; i < 16; i++)
        {
            // Indexes 0–3 are rounded to whole numbers, so 1234.6 shows "1235". Indexes 4–15 show
            // the raw sum followed by "%".
            if (i > 3)
                txtAttrs[i].text = UIUtility.Instance.GetPropertySum(i, pds) + "%";
            else
                txtAttrs[i].text = Math.Round(UIUtility.Instance.GetPropertySum(i, pds), 0) + "";
        }

        // 4 + 4 + 8 rows cover the same sixteen indexes, because each renderer adds its offset of
        // 0, 4 or 8.
        llist.numItems = 4;
        llistright.numItems = 4;
        llistright2.numItems = 8;
    }

    void ListItemAttrRender(int index, GObject item)
    {
        // The cast requires the list item resource to be a PropertyDetailItem. The index passed as
        // Type tells the item whether to add "%".
        PropertyDetailItem t_item = (PropertyDetailItem)item;
        t_item.SetData(index, UIUtility.Instance.GetPropertyList(index, pds));
    }
    void ListItemRightAttrRender(int index, GObject item)
    {
        PropertyDetailItem t_item = (PropertyDetailItem)item;
        t_item.SetData(index + 4, UIUtility.Instance.GetPropertyList(index + 4, pds));
    }
    void ListItemRightAttrRender2(int index, GObject item)
    {
        PropertyDetailItem t_item = (PropertyDetailItem)item;
        t_item.SetData(index + 8, UIUtility.Instance.GetPropertyList(index + 8, pds));
    }

    protected override void OnRecycle()
    {
        UIManager.Instance.RemoveUIForm("PropertyDetail");
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("PropertyDetail");
    }
}
