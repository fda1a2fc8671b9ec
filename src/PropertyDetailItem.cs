/*
 * One row of the attribute breakdown, with five number fields filled from a dictionary of
 * per-source values for one attribute index.
 */
using FairyGUI;
using System.Collections.Generic;

public class PropertyDetailItem : GComponent
{
    private GTextField star;
    private List<GTextField> txtAttrs;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        txtAttrs = new List<GTextField>();
        txtAttrs.Add(GetChild("wa_num").asTextField);
        txtAttrs.Add(GetChild("zhuangbei_num").asTextField);
        txtAttrs.Add(GetChild("linhu_num").asTextField);
        txtAttrs.Add(GetChild("fb_num").asTextField);
        txtAttrs.Add(GetChild("gh_shuxin").asTextField);
    }

    /// <summary>
    /// Keys 1 to Count go into fields 0 to Count−1, and the remaining fields show zero. pro must be
    /// non-null, keyed from 1 with no gaps, and hold at most five entries. A Type above 3 adds "%",
    /// matching PropertyDetail's split.
    /// </summary>
    public void SetData(int Type, Dictionary<int, double> pro = null)
    {
        if (Type > 3)
        {
            for (int i = 0; i < pro.Count; i++)
            {
                txtAttrs[i].text = pro[i + 1] + "%";
            }
            for (int i = pro.Count; i < txtAttrs.Count; i++)
            {
                txtAttrs[i].text = "0%";
            }
        }
        else
        {
            for (int i = 0; i < pro.Count; i++)
            {
                txtAttrs[i].text = pro[i + 1].ToString();
            }
            for (int i = pro.Count; i < txtAttrs.Count; i++)
            {
                txtAttrs[i].text = "0";
            }
        }
    }
}
