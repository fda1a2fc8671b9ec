/*
 * Popup describing one talisman. SetData takes a source code and a TalismanData. InitData fills
 * the name, quality frame, art, attack line, effect percentage, level and combat value from that
 * data and several tables. When a spirit is attached, its jewel, icon, name, level and skill text
 * show; otherwise a placeholder group shows.
 */
using FairyGUI;
using UnityEngine;

public class TalismanTips : BaseUIForm
{
    private GTextField fight;

    private GTextField name;

    private GLoader icon_bg;

    private GLoader jewel;

    private GLoader box;

    private GTextField yh_name;

    private GTextField yh_lv;

    private GTextField phy;

    private GTextField pra;

    private GTextField del;

    private GTextField bb_jewel_num;

    private GTextField bb_info;

    private GLoader pic;

    private GObject yh;

    private GObject none_yh;

    /// <summary>
    /// Source code from arvgs[0]; InitData uses it to choose the label of the attack line.
    /// </summary>
    private int from;

    private TalismanData data;

    private static TalismanTips _instance;

    public static TalismanTips Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TalismanTips();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.contentPane = UIPackage.CreateObject("MagicPackage", "tips_magic").asCom;

        UIUtility.Instance.SetUISize(this.contentPane);

        GComponent Content = this.contentPane.GetChild("Content").asCom;

        fight = Content.GetChild("zhanli_num").asTextField;
        name = Content.GetChild("fb_name").asTextField;
        yh_lv = Content.GetChild("lv").asTextField;
        phy = Content.GetChild("gongji_title").asTextField;
        pra = Content.GetChild("gj_num").asTextField;
        del = Content.GetChild("zhongji").asTextField;
        yh_name = Content.GetChild("name").asTextField;
        bb_jewel_num = Content.GetChild("yh_lv_num").asTextField;
        bb_info = Content.GetChild("info_content").asTextField;

        icon_bg = Content.GetChild("ruyi").asLoader;
        jewel = Content.GetChild("jewel").asLoader;
        box = Content.GetChild("fb_box").asLoader;
        pic = Content.GetChild("icon").asLoader;

        yh = Content.GetChild("yuanhun");
        none_yh = Content.GetChild("no_yh");

        this.contentPane.GetChild("close").onClick.Set(close);
    }

    /// <summary>
    /// arvgs[0] must box an int and arvgs[1] a TalismanData. A missing entry keeps the value from
    /// the previous showing.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        if (arvgs.Length > 0)
        {
            from = (int)arvgs[0];
        }

        if (arvgs.Length > 1)
        {
            data = (TalismanData)arvgs[1];
        }
    }

    protected override void InitData()
    {
        base.InitData();

        AmuletListTable amulet = LoadTables.GetInstance().GetValue<AmuletListTable>(this.data.AmuletID);

        icon_bg.url = string.Format("ui://MagicPackage/{0}", amulet.ArtID);

        name.text = UIUtility.Instance.GetQualityCannonName(this.data.Quality, this.data.AmuletName, true);

        box.url = string.Format("ui://BagPackage/pz_box{0}", this.data.Quality);

        // Codes 1, 2, 3 and 6 use string 341, and codes 4, 5 and 7 use string 342. Any other code
        // leaves the previous label.
        if (from == 1 || from == 2 || from == 3 || from == 6)
        {
            phy.text = LoadTables.GetInstance().GetValue<Game_StringTable>(341).msg;
        }
        else if (from == 4 || from == 5 || from == 7)
        {
            phy.text = LoadTables.GetInstance().GetValue<Game_StringTable>(342).msg;
        }

        // Shows physical attack unless it is 0, in which case the magic attack value is shown.
        pra.text = amulet.PhysicalAttack == 0 ? amulet.MagiclAttack.ToString() : amulet.PhysicalAttack.ToString();

        // Follows EffectID to its SkillTable row, takes the first PvP effect, and divides its
        // value by 100 for a percentage: a value of 1500 shows 15%. An empty PvPEffectDatas makes
        // the index throw.
        del.text = string.Format("{0}%", LoadTables.GetInstance().GetValue<SkillEffectListTable>(LoadTables.GetInstance().GetValue<SkillTable>(amulet.EffectID).PvPEffectDatas[0]).value / 100f);

        // A YuanSoulId of 0 means no spirit is attached.
        if (this.data.YuanSoulId != 0)
        {
            SpiritListTable spirit = LoadTables.GetInstance().GetValue<SpiritListTable>(this.data.YuanSoulId);

            jewel.url = string.Format("ui://MagicPackage/{0}", spirit.JewelID);

            pic.url = string.Format("ui://MagicPackage/{0}", spirit.IconID);

            yh_name.text = UIUtility.Instance.GetQualityCannonName(spirit.Quality, spirit.Name, true);

            bb_jewel_num.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, spirit.Level);

            bb_info.text = LoadTables.GetInstance().GetValue<SkillDesTable>(spirit.SkillID1).skillDes;

            yh.visible = true;
            none_yh.visible = false;

        }
        else
        {
            // Clears the jewel image so one from an earlier talisman is not left behind. The
            // fields inside the hidden group keep their old values.
            jewel.url = string.Empty;

            yh.visible = false;
            none_yh.visible = true;
        }

        fight.text = this.data.AmuletCE.ToString();

        // Uses the same format string, 420, as the spirit level line, here with the talisman's own
        // level.
        yh_lv.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, this.data.Level);
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("TalismanTips");
    }

    // 关闭界面
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("TalismanTips");
    }
}
