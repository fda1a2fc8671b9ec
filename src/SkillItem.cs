/*
 * One row in a battery's skill list. SetData stores the skill, fills the name, level and unlock
 * requirement, hands the icon to SkillIcon, and RefreshInfo shows either the cost or the finished
 * mark. The upgrade click checks balances locally before posting a request. The lock click either
 * opens a get-way panel or posts an unlock request. On success both callbacks play the icon effect
 * and ask HLTrain to refresh.
 */
using System;
using FairyGUI;
using UnityEngine;
using Math = System.Math;
using Random = UnityEngine.Random;

public class SkillItem : GComponent
{
    private SkillIcon skillIcon;
    private GTextField name;
    private GTextField level;
    private GTextField goldConsmuePrice;
    private GTextField propConsumePrice;
    private GButton btnLock;
    private GButton upGrade;
    private GObject upgradeInfo;
    private GObject finish;
    private GGraph effect;
    private GTextField shanghai_num;
    private GTextField Unlock;
    private BatterySkill skillInfo;
    private int bIndex;
    private SkillReleaseType skillType;
    private bool showInt;
    /// <summary>
    /// The skill effect is started once here. SetData only toggles its visibility.
    /// </summary>
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        skillIcon = (SkillIcon)GetChild("jn_zd");
        name = GetChild("name").asTextField;
        level = GetChild("rank_num").asTextField;
        goldConsmuePrice = GetChild("num_jb").asTextField;
        propConsumePrice = GetChild("num_book").asTextField;
        btnLock = GetChild("lock").asButton;
        upGrade = GetChild("upGrade").asButton;
        upgradeInfo = GetChild("upgrade");
        finish = GetChild("finish");
        effect = GetChild("effect").asGraph;
        shanghai_num = GetChild("shanghai_num").asTextField;
        Unlock = GetChild("Unlock").asTextField;
        btnLock.onClick.Set(OnClickLock);
        upGrade.onClick.Set(upgrade);
        GetChild("details").onClick.Set(OnClickDetails);

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_peiyang_jineng", effect, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 0, 0), false, true);
    }

    public void SetData(SkillReleaseType skillType, int index, BatterySkill skillData)
    {
        this.skillInfo = skillData;
        this.skillType = skillType;
        this.bIndex = index;
        SkillTable data = LoadTables.GetInstance().GetValue<SkillTable>(skillData.id);
        name.text = data.skillName;
        level.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(skillData.level));
        // The lock button and unlock text show for every lockflag other than 1.
        btnLock.visible = skillData.lockflag != 1;
        Unlock.visible = btnLock.visible;
        // Same tier and star formula as BatteryData, applied to the required battery level. For
        // example, 23 gives stage 3 star 3, 20 gives stage 2 star 10, and 0 gives both 0, which
        // selects string 315 instead of a tier name.
        int stage = skillData.needbatterylevel % 10 == 0 ? skillData.needbatterylevel / 10 : (skillData.needbatterylevel / 10 + 1);
        int starLevel = stage == 0 ? 0 : (skillData.needbatterylevel % 10 == 0 ? 10 : skillData.needbatterylevel % 10);
        string qualityName = (stage == 0 && starLevel == 0)
            ? LoadTables.GetInstance().GetValue<Game_StringTable>(315).msg
            : UIUtility.Instance.GetQualityCannonName(stage, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(starLevel)), false);
        Unlock.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(153).msg, qualityName);
        // The effect shows only at lockflag 2, and the upgrade button only at lockflag 1.
        effect.visible = skillData.lockflag == 2;
        upGrade.visible = skillData.lockflag == 1;
        skillIcon.SetItem(skillType, skillData);
        // True for whole values such as 3.0 and false for 3.5.
        showInt = skillData.Aggressivity % 1 == 0;
        RefreshInfo();
        shanghai_num.text = data.RewardCE.ToString();
    }

    string GetSkillTriggerConditionsName(SkillEffect effect)
    {
        switch (effect)
        {
            case SkillEffect.ADD_FIRE_RATE: return LoadTables.GetInstance().GetValue<Game_StringTable>(274).msg;
            case SkillEffect.FROZEN: return LoadTables.GetInstance().GetValue<Game_StringTable>(275).msg;
            case SkillEffect.SEC_KILL: return LoadTables.GetInstance().GetValue<Game_StringTable>(276).msg;
            case SkillEffect.LASER: return LoadTables.GetInstance().GetValue<Game_StringTable>(277).msg;
            case SkillEffect.FOLLOW: return LoadTables.GetInstance().GetValue<Game_StringTable>(278).msg;
            case SkillEffect.SPLIT: return LoadTables.GetInstance().GetValue<Game_StringTable>(279).msg;
            case SkillEffect.ADD_HIT_AREA: return LoadTables.GetInstance().GetValue<Game_StringTable>(280).msg;
        }
        return string.Empty;
    }

    /// <summary>
    /// A skill whose lockflag isn't 1 hides both the cost and the finished mark. A null or all-zero
    /// Consume means no further cost, so finish shows and the button is grayed. Otherwise the gold
    /// and prop costs are shown.
    /// </summary>
    void RefreshInfo()
    {
        bool unlock = skillInfo.lockflag == 1;

        finish.visible = unlock;
        if (!unlock)
        {
            upgradeInfo.visible = false;
            finish.visible = false;
            return;
        }

        if (skillInfo.Consume == null || (skillInfo.Consume.costgold == 0 && skillInfo.Consume.costprop == 0))
        {
            upgradeInfo.visible = false;
            finish.visible = true;
            upGrade.grayed = true;
        }
        else
        {
            upGrade.grayed = false;
            upgradeInfo.visible = true;
            finish.visible = false;
            goldConsmuePrice.text = UIUtility.Instance.numToString(skillInfo.Consume.costgold);
            propConsumePrice.text = UIUtility.Instance.numToString(skillInfo.Consume.costprop);
        }
    }

    void levelRender(int index, GObject item)
    {
        GLoader star = item.asCom.GetChild("star").asLoader;
        if (!showInt && index == (int)skillInfo.Aggressivity)
        {
            star.url = "ui://HuluUi/star_half";
        }
        else
        {
            star.url = "ui://HuluUi/star";
        }
    }

    /// <summary>
    /// A grayed button means no cost, so nothing happens. The prop balance is checked before gold,
    /// and either shortfall opens the get-way panel for item 20003 or 1 and stops. The request goes
    /// out only when both suffice.
    /// </summary>
    void upgrade()
    {
        GuideDialogueUI.IgnoreGuide();
        if (!upGrade.grayed)
        {
            // The button is visible only at lockflag 1, where RefreshInfo grays it for a null
            // Consume, so Consume is set whenever this line runs.
            if (MainUI.LoginMsg.lGameTS < skillInfo.Consume.costprop)
            {
                PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(20003);
                UIUtility.Instance.OpenGetWayPanel(prop.GetChannel, 20003, 238, string.Empty);
                return;
            }
            if (MainUI.LoginMsg.lGameGold < skillInfo.Consume.costgold)
            {
                PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(1);
                UIUtility.Instance.OpenGetWayPanel(prop.GetChannel, 1, 234, string.Empty);
                return;
            }
            Singleton<HttpHelper>.Instance.requestBatterySkill<string>("InterfaceQpApi/battery/upgradeskill.aspx", upgradeCallback, MainUI.LoginMsg.dwUserID.ToString(), HLTrain.Instance.curBatteryData.upropid.ToString(), skillInfo.id.ToString());
        }
    }

    /// <summary>
    /// Code 0 plays the upgrade effect and refreshes the battery list. Code 102002 also opens the
    /// get-way panel for item 20003 before the message is shown.
    /// </summary>
    void upgradeCallback(HttpConvert data)
    {
        if (data.code == 0)
        {
            skillIcon.playUpgradeEffect();
            HLTrain.Instance.RefreshBatteryList();
            HLTrain.Instance.setSkillUp();
        }
        else
        {
            if (data.code == 102002)
            {
                PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(20003);
                UIUtility.Instance.OpenGetWayPanel(prop.GetChannel, 20003, 238, string.Empty);
            }
            TipsBox.Instance.ShowTipsBox(data.msg);
        }
    }

    void OnClickLock()
    {
        // At guide progress 130 the guide layer is cleared and the dialogue opens with 1000.
        // Otherwise the guide is skipped.
        if (FishingUtility.guideProgress == 130)
        {
            GuideDialogueUI.ClearGuideLayer();
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 1000);
        }
        else
            GuideDialogueUI.IgnoreGuide();
        // A lockflag of 0 opens the get-way panel from this skill's CannonLockTable channel. Any
        // other flag sends the unlock request.
        if (skillInfo.lockflag == 0)
        {
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<CannonLockTable>(skillInfo.id).Channel, 0, 232, string.Empty);
            return;
        }
        Singleton<HttpHelper>.Instance.requestBatterySkill<string>("InterfaceQpApi/battery/unlockskill.aspx", lockCallback, MainUI.LoginMsg.dwUserID.ToString(), HLTrain.Instance.curBatteryData.upropid.ToString(), skillInfo.id.ToString());
    }

    /// <summary>
    /// Unlike upgradeCallback, success here doesn't call setSkillUp.
    /// </summary>
    void lockCallback(HttpConvert data)
    {
        if (data.code == 0)
        {
            skillIcon.playUnlockEffect();
            HLTrain.Instance.RefreshBatteryList();
        }
        else
            TipsBox.Instance.ShowTipsBox(data.msg);
    }

    /// <summary>
    /// Passes the stored release type and skill, so it needs an earlier SetData.
    /// </summary>
    void OnClickDetails()
    {
        UIManager.Instance.ShowUIForms("SkillPanel", skillType, skillInfo);
    }
}
