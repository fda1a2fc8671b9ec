/*
 * Popup singleton detailing an equipment item from an EquipDetailsData and a prop id. The public
 * SetData only stores both. OnAddForm passes them to the private overload, which fills power,
 * quality-coloured name, icon, frame, star count and level text. It also fills three pairs of
 * attribute texts, shown as percentages. Each attribute pair is reset to "0" and then filled by
 * matching EKey values in the corresponding list.
 */
using System.Collections.Generic;
using FairyGUI;

public class LHTips : BaseUIForm
{
    private GTextField powerText;
    private GLoader icon;
    private GLoader box;
    private GList starList;
    private GTextField nameText;
    private GTextField levelText;
    private List<GTextField> currentAttrTexts;
    private List<GTextField> nextAttrTexts;
    private List<GTextField> additionalAttrTexts;
    private static LHTips _instance;
    private int propId;
    public static LHTips Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LHTips();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }
    private EquipDetailsData detailsData;
    /// <summary>
    /// The attribute texts go into two-element lists whose index order the key switches below rely
    /// on.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("equipmentPackage", "tips_linhu").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent childPane = contentPane.GetChild("Content").asCom;
        powerText = childPane.GetChild("zhanli_num").asTextField;

        nameText = childPane.GetChild("lh_nme").asTextField;

        icon = childPane.GetChild("linhu_icon").asLoader;
        box = childPane.GetChild("linhu_box").asLoader;
        starList = childPane.GetChild("stars").asList;

        levelText = childPane.GetChild("lv").asTextField;
        currentAttrTexts = new List<GTextField>();
        currentAttrTexts.Add(childPane.GetChild("baoji").asTextField);
        currentAttrTexts.Add(childPane.GetChild("zhongji").asTextField);
        nextAttrTexts = new List<GTextField>();
        nextAttrTexts.Add(childPane.GetChild("baoji2").asTextField);
        nextAttrTexts.Add(childPane.GetChild("zhongji2").asTextField);
        additionalAttrTexts = new List<GTextField>();
        additionalAttrTexts.Add(childPane.GetChild("huixin").asTextField);
        additionalAttrTexts.Add(childPane.GetChild("zhimin").asTextField);

 
        contentPane.GetChild("close").asButton.onClick.Set(() => close());

    }
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        if (arvgs.Length > 0)
        {
            detailsData = (EquipDetailsData)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            propId = (int)arvgs[1];
        }
    }
    protected override void OnAddForm()
    {
        base.OnAddForm();
        // Overload resolution prefers the private (EquipDetailsData, int) method over the params
        // override, so this renders rather than re-parsing arguments.
        SetData(detailsData, propId);
    }

    private void SetData(EquipDetailsData data, int id)
    {
        powerText.text = data.Hurt.ToString();

        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(id);

        nameText.text = UIUtility.Instance.SetEquipNameColor(data.Quality, prop.PropName);
        icon.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        box.url = string.Format("ui://BagPackage/pz_box{0}", data.Quality);
        // The star list gets one item per StarLevel.
        starList.numItems = data.StarLevel;

        // At StarLevel 5 the fixed string 293 replaces the level text; otherwise string 39 gets
        // Levels in its slot, e.g. Levels 12.
        levelText.text = data.StarLevel != 5 ? string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(39).msg, data.Levels) : LoadTables.GetInstance().GetValue<Game_StringTable>(293).msg;



        // Each text starts at "0", so a key absent from the list shows zero. A matching entry
        // overwrites it, and if a key repeats the last one wins.
        currentAttrTexts[0].text = "0";
        currentAttrTexts[1].text = "0";
        for (int i = 0; i < data.Attr.ThisAttr.Count; i++)
        {
            switch (data.Attr.ThisAttr[i].EKey)
            {
                case "Crit":
                   // ENumber is divided by 100 and rounded to two places, e.g. 1234 shows as
                   // "12.34%" and 1250 as "12.5%".
                   currentAttrTexts[0].text = System.Math.Round((double)(data.Attr.ThisAttr[i].ENumber / 100f), 2) + "%";
                    break;
                case "Blow":
                   currentAttrTexts[1].text = System.Math.Round((double)(data.Attr.ThisAttr[i].ENumber / 100f), 2) + "%";
                    break;
                default:
                    break;
            }
        }
        // Same scheme for the next-level values: Crit fills the first text, Blow the second, and
        // other keys are ignored.
        nextAttrTexts[0].text = "0";
        nextAttrTexts[1].text = "0";
        for (int i = 0; i < data.Attr.NextAttr.Count; i++)
        {
            switch (data.Attr.NextAttr[i].EKey)
            {
                case "Crit":
                   nextAttrTexts[0].text = System.Math.Round((double)(data.Attr.NextAttr[i].ENumber / 100f), 2) + "%";
                    break;
                case "Blow":
                  nextAttrTexts[1].text = System.Math.Round((double)(data.Attr.NextAttr[i].ENumber / 100f), 2) + "%";
                    break;
                default:
                    break;
            }
        }
        // These attributes use different keys: Deadly fills the first text, Knowing the second.
        additionalAttrTexts[0].text = "0";
        additionalAttrTexts[1].text = "0";
        for (int i = 0; i < data.Attr.AdditionalAttr.Count; i++)
        {
            switch (data.Attr.AdditionalAttr[i].EKey)
            {
                case "Deadly":
                   additionalAttrTexts[0].text = System.Math.Round((double)(data.Attr.AdditionalAttr[i].ENumber / 100f), 2) + "%";
                    break;
                case "Knowing":
                    additionalAttrTexts[1].text = System.Math.Round((double)(data.Attr.AdditionalAttr[i].ENumber / 100f), 2) + "%";
                    break;
                default:
                    break;
            }
        }


    }

    protected override void OnRemoveForm()
    {
        UIManager.Instance.RemoveUIForm("LHTips");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("LHTips");
    }



}
