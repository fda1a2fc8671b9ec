/*
 * Panel showing the talisman of the current battery. ConstructFromXML binds named children and
 * click handlers once. SetData then fills the view from a TalismanData and table lookups, or
 * switches to the empty page when AmuletID is 0. An upgrade animation is a two-step handshake:
 * playUpgrade only raises a flag, and the next SetData queues a 0.2 second timer that shows and
 * plays the "t0" transition. OnUpgradeComplete then clears both flags. SetData also refreshes an
 * open TalismanUpgradeTips form, or closes it when the talisman reaches its cap.
 */
using System.Collections.Generic;
using FairyGUI;

public class HLTrain_Talisman : GComponent
{
    private GLoader ruyi;
    private GLoader jewel;
    private GComponent yuanhun;
    private GLoader yuanhunIcon;
    private GTextField yuanhunName;
    private GTextField lvNum;
    private Controller yuanhun_ac;
    private GTextField ruyiName;
    private GTextField fight;
    private GTextField ruyiLv;
    /// <summary>
    /// Fixed order that SetData relies on: attack value, effect percent, then quality name for the
    /// current row. ruyiAttrs2 holds the same three for the next row.
    /// </summary>
    private List<GTextField> ruyiAttrs;
    private List<GTextField> ruyiAttrs2;
    private GButton btnYuanJiaFenJie;
    private GObject own;
    private GObject notOwned;
    private GButton btnFenJie;
    private GObject finish;
    private GObject sjTip;
    private GObject next;
    public GObject upgradeObj;
    private Transition upgradeObj_t;
    private GTextField gongji_title;
    private Controller ControllerShow;
    /// <summary>
    /// Set only by SetData when AmuletID is nonzero. The click handlers read it, so they need such
    /// a call first.
    /// </summary>
    private TalismanData talismanData;
    /// <summary>
    /// True from the moment an animation is queued until it completes, so further SetData calls
    /// can't queue a second one.
    /// </summary>
    private bool curIsFinish;
    private bool isNeedPlayUpgrade;
    private GButton btnHelp;

    /// <summary>
    /// Must run before SetData, since every field used there is looked up here by child name. Both
    /// the spirit slot and the decompose button open the same spirit panel.
    /// </summary>
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        ruyiAttrs = new List<GTextField>();
        ruyiAttrs2 = new List<GTextField>();
        ruyi = GetChild("ruyi").asLoader;
        jewel = GetChild("jewel").asLoader;
        yuanhun = GetChild("yuanhun").asCom;
        yuanhunIcon = yuanhun.GetChild("icon").asLoader;
        yuanhunName = yuanhun.GetChild("name").asTextField;
        lvNum = yuanhun.GetChild("lv_num").asTextField;
        yuanhun_ac = yuanhun.GetController("yuanhun");
        ruyiName = GetChild("ruyi_name").asTextField;
        fight = GetChild("zhanli_num").asTextField;
        ruyiLv = GetChild("ruyi_lv").asTextField;
        ruyiAttrs.Add(GetChild("gj_num").asTextField);
        ruyiAttrs.Add(GetChild("zhongji").asTextField);
        ruyiAttrs.Add(GetChild("huixin").asTextField);

        ruyiAttrs2.Add(GetChild("baoji2").asTextField);
        ruyiAttrs2.Add(GetChild("zhongji2").asTextField);
        ruyiAttrs2.Add(GetChild("zhimin").asTextField);

        btnYuanJiaFenJie = GetChild("bt_yjfenjie").asButton;
        own = btnYuanJiaFenJie.GetChild("own");
        notOwned = btnYuanJiaFenJie.GetChild("not_owned");
        btnFenJie = GetChild("bt_fenjie").asButton;
        finish = GetChild("finish");
        sjTip = GetChild("sj_tip");
        next = GetChild("next");
        upgradeObj = GetChild("Shengji");
        upgradeObj_t = upgradeObj.asCom.GetTransition("t0");
        gongji_title = GetChild("gongji_title").asTextField;
        ControllerShow = GetController("lock");
        btnHelp = GetChild("help").asButton;

        yuanhun.onClick.Set(OnClickOpenYuanHun);
        btnYuanJiaFenJie.onClick.Set(OnClickOpenYuanHun);
        btnFenJie.onClick.Set(OnClickBtnFenJie);
        btnHelp.onClick.Set(OnClickBtnHelp);
    }

    #region 点击事件
    void OnClickOpenYuanHun()
    {
        UIManager.Instance.ShowUIForms("SpiritPanel", talismanData.Id, talismanData.YuanSoulId);
    }

    void OnClickBtnHelp()
    {
        UIManager.Instance.ShowUIForms("TalismanHelp");
    }

    /// <summary>
    /// At the cap the button is grayed and the click does nothing. Otherwise the tips form gets
    /// mode 1, the material list and the single amulet id.
    /// </summary>
    void OnClickBtnFenJie()
    {
        if (!btnFenJie.grayed)
            UIManager.Instance.ShowUIForms("TalismanUpgradeTips", 1, talismanData.MaterialList, new int[] { talismanData.AmuletID });
    }
    #endregion
    public void SetData(TalismanData talisman)
    {
        // Only the controller changes here. Every other field, including talismanData, keeps what
        // an earlier call set.
        if (talisman.AmuletID == 0)//在这里判断法宝数量，如果法宝数量为0则切换到Controller
        {
            ControllerShow.selectedIndex = 1;
        }
        else//数量大于0加载界面
        {
            ControllerShow.selectedIndex = 0;
            upgradeObj.visible = false;
            talismanData = talisman;
            AmuletListTable amuletTable = LoadTables.GetInstance().GetValue<AmuletListTable>(talisman.AmuletID);
            ruyi.url = string.Format("ui://MagicPackage/{0}", amuletTable.ArtID);
            ruyiName.text = UIUtility.Instance.GetQualityCannonName(talismanData.Quality, talisman.AmuletName, true);
            fight.text = talisman.AmuletCE.ToString();
            ruyiLv.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, talisman.Level);
            // Quality 4 with star 5 is treated as the cap: the finished mark shows, the next-level
            // block and tip hide, and the decompose button is grayed. Any other pair counts as
            // upgradable.
            finish.visible = talisman.Quality == 4 && talisman.StarLevel == 5;
            next.visible = !(talisman.Quality == 4 && talisman.StarLevel == 5);
            sjTip.visible = !(talisman.Quality == 4 && talisman.StarLevel == 5);
            btnFenJie.grayed = (talisman.Quality == 4 && talisman.StarLevel == 5);
            // Battery ids 1, 2, 3 and 6 take string 341, and ids 4, 5 and 7 take string 342. Any
            // other id leaves the previous title in place.
            int batteryID = HLTrain.Instance.curBatteryData.id;
            if (batteryID == 1 || batteryID == 2 || batteryID == 3 || batteryID == 6)
                gongji_title.text = LoadTables.GetInstance().GetValue<Game_StringTable>(341).msg;
            else if (batteryID == 4 || batteryID == 5 || batteryID == 7)
                gongji_title.text = LoadTables.GetInstance().GetValue<Game_StringTable>(342).msg;

            // Physical attack is shown unless it is zero, in which case magic attack is shown.
            ruyiAttrs[0].text = amuletTable.PhysicalAttack == 0 ? amuletTable.MagiclAttack.ToString() : amuletTable.PhysicalAttack.ToString();
            // Value of the first PvP effect of the amulet's skill, divided by 100f. For example, a
            // value of 1250 shows "12.5%".
            ruyiAttrs[1].text = string.Format("{0}%", LoadTables.GetInstance().GetValue<SkillEffectListTable>
                (LoadTables.GetInstance().GetValue<SkillTable>(amuletTable.EffectID).PvPEffectDatas[0]).value / 100f);
            // String id is 269 plus Quality, so Quality 3 reads string 272.
            ruyiAttrs[2].text = UIUtility.Instance.SetEquipNameColor(talisman.Quality, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + talisman.Quality).msg);
            #region 新属性区间
            // The next level is read from table row AmuletID + 1, so one talisman's rows must be
            // consecutive ids. At the cap this is skipped, and ruyiAttrs2 keep their earlier text.
            if (talisman.Quality != 4 || talisman.StarLevel != 5)
            {
                AmuletListTable nextAmuletTable = LoadTables.GetInstance().GetValue<AmuletListTable>(talisman.AmuletID + 1);
                ruyiAttrs2[0].text = nextAmuletTable.PhysicalAttack == 0 ? nextAmuletTable.MagiclAttack.ToString() : nextAmuletTable.PhysicalAttack.ToString();
                ruyiAttrs2[1].text = string.Format("{0}%", LoadTables.GetInstance().GetValue<SkillEffectListTable>
                    (LoadTables.GetInstance().GetValue<SkillTable>(nextAmuletTable.EffectID).PvPEffectDatas[0]).value / 100f);
                ruyiAttrs2[2].text = UIUtility.Instance.SetEquipNameColor(nextAmuletTable.Quality, LoadTables.GetInstance().GetValue<Game_StringTable>(269 + nextAmuletTable.Quality).msg);
            }
            #endregion
            own.visible = talisman.YuanSoulId != 0;
            notOwned.visible = talisman.YuanSoulId == 0;
            // When a spirit is equipped, page 0 is selected and the jewel, icon, name and level
            // come from its SpiritListTable row.
            if (talisman.YuanSoulId != 0)
            {
                yuanhun_ac.selectedIndex = 0;
                SpiritListTable spiritTable = LoadTables.GetInstance().GetValue<SpiritListTable>(talisman.YuanSoulId);
                jewel.url = string.Format("ui://MagicPackage/{0}", spiritTable.JewelID);
                yuanhunIcon.url = string.Format("ui://MagicPackage/{0}", spiritTable.IconID);
                yuanhunName.text = UIUtility.Instance.GetQualityCannonName(spiritTable.Quality, spiritTable.Name, true);
                lvNum.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, spiritTable.Level);
            }
            else
            {
                // The jewel is cleared so a spirit from an earlier call doesn't stay drawn.
                jewel.url = string.Empty;
                yuanhun_ac.selectedIndex = 1;
            }

            // curIsFinish is set at once, so SetData calls during the delay or the playback don't
            // queue another run.
            if (isNeedPlayUpgrade && !curIsFinish)
            {
                curIsFinish = true;
                // In FairyGUI a repeat count of 0 loops forever, which is why OnUpgradeTimer
                // removes itself.
                Timers.inst.Add(0.2f, 0, OnUpgradeTimer);
            }

            // If the tips form is open, a capped talisman closes it. Otherwise its cost is
            // refreshed with the new material list.
            if (UIManager.Instance.IsShowUIForm("TalismanUpgradeTips"))
            {
                if (btnFenJie.grayed)
                    UIManager.Instance.CloseOrReturnUIForms("TalismanUpgradeTips");
                else
                    TalismanUpgradeTips.Instance.RefreshConsume(1, talismanData.MaterialList);
            }
        }
    }

    void OnUpgradeTimer(object param)
    {
        // Removed first so the looping timer fires only once.
        Timers.inst.Remove(OnUpgradeTimer);
        upgradeObj.visible = true;
        upgradeObj_t.Play(OnUpgradeComplete);
    }

    /// <summary>
    /// Takes effect only on the next SetData with a nonzero AmuletID.
    /// </summary>
    public void playUpgrade()
    {
        isNeedPlayUpgrade = true;
    }

    /// <summary>
    /// Clearing both flags lets a later playUpgrade followed by SetData play again.
    /// </summary>
    void OnUpgradeComplete()
    {
        upgradeObj.visible = false;
        isNeedPlayUpgrade = false;
        curIsFinish = false;
    }
}
