/*
 * Maps screen names to shared form instances and tracks which forms are open, so screens are
 * shown, closed and queried by string. ShowUIForms looks the name up in a fixed table, records the
 * form under that name, passes it the arguments and displays it. A Normal form first hides every
 * other showing Normal form and stores them in its LastForm. CloseOrReturnUIForms redisplays what
 * a page stored, RemoveUIForm drops a name, and CleanUIForms hides everything at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the screens by name. Each name leads to its form's shared Instance through one
/// registry. Opening a Normal (page) form hides the pages shown before it and keeps them in its
/// LastForm, so closing it returns to them; Popup forms show over the page.
/// </summary>
public class UIManager
{
    /// <summary>
    /// Created on first use of Instance and shared by every caller afterwards.
    /// </summary>
    private static UIManager instance;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every name a screen is opened by, to its form.
    /// </summary>
    private readonly Dictionary<string, Func<BaseUIForm>> registry = new Dictionary<string, Func<BaseUIForm>>
    {
        { "LoadingUI", () => LoadingUI.Instance },
        { "LoadingNobarUI", () => LoadingNobarUI.Instance },
        { "LoadingWaitUI", () => LoadingWaitUI.Instance },
        { "GameTipsUI", () => GameTipsUI.Instance },
        { "FightTips", () => FightTips.Instance },
        { "TipsBox", () => TipsBox.Instance },
        { "MainLogin", () => MainLogin.Instance },
        { "Login", () => MainLogin.Instance },
        { "BindingPhonePanel", () => BindingPhonePanel.Instance },
        { "gameui_pvp", () => PvpSkillUI.Instance },
        { "PvpEntranceSelect", () => PvpEntranceSelect.Instance },
        { "ContestMainUI", () => ContestMainUI.Instance },
        { "ContestDesc", () => ContestDesc.Instance },
        { "ContestRankUI", () => ContestRankUI.Instance },
        { "PvpResultUI", () => PvpResultUI.Instance },
        { "RingMainUI", () => RingMainUI.Instance },
        { "RingShop", () => RingShop.Instance },
        { "leitai_loading", () => PvpLoading.Instance },
        { "End_lose", () => PvpLose.Instance },
        { "End_lose_biwu", () => PvpMatchLose.Instance },
        { "End_seccess_biwu", () => PvpMatchSuccess.Instance },
        { "End_seccess", () => PvpSuccess.Instance },
        { "End_lose_guide", () => PvpGuideLose.Instance },
        { "End_gvg_seccess", () => ClubMatchResult.Success },
        { "End_gvg_lose", () => ClubMatchResult.Lose },
        { "GameSet", () => GameSet.Instance },
        { "HelpPanel", () => HelpPanel.Instance },
        { "Help_LH", () => Help_LH.Instance },
        { "GetItemPanel", () => GetItemPanel.Instance },
        { "GetWayPanel", () => GetWayPanel.Instance },
        { "ItemDetailsPanel", () => ItemDetailsPanel.Instance },
        { "ReceiveRewardPanel", () => ReceiveRewardPanel.Instance },
        { "PropertyDetail", () => PropertyDetail.Instance },
        { "MainUI", () => MainUI.Instance },
        { "RoleMessage", () => RoleMessage.Instance },
        { "OtherRoleMessag", () => OtherRoleMessag.Instance },
        { "ExchangeCDKey", () => ExchangeCDKey.Instance },
        { "VIPPanel", () => VIPPanel.Instance },
        { "OffLineReward", () => OffLineReward.Instance },
        { "ChangeNickname", () => ChangeNickname.Instance },
        { "ClassicMode", () => ClassicMode.Instance },
        { "ChapterInfo", () => ChapterInfo.Instance },
        { "ChapterPanel", () => ChapterPanel.Instance },
        { "ChapterDialogue", () => ChapterDialogue.Instance },
        { "ChapterRaidPanel", () => ChapterRaidPanel.Instance },
        { "GuideDialogueUI", () => GuideDialogueUI.Instance },
        { "TriggerGuideUI", () => TriggerGuideUI.Instance },
        { "GuideFishingBattleUI", () => GuideFishingBattleUI.Instance },
        { "MonsterMode", () => SelectHill.Instance },
        { "MountainRank", () => MountainRank.Instance },
        { "MountainRewardPanel", () => MountainRewardPanel.Instance },
        { "MountainCheckoutSucess", () => MountainCheckoutSucess.Instance },
        { "MountainCheckoutFail", () => MountainCheckoutFail.Instance },
        { "EquipmentPanel", () => EquipmentPanel.Instance },
        { "EquipmentCreateHelp", () => EquipmentCreateHelp.Instance },
        { "EquipmentStrengthenHelp", () => EquipmentStrengthenHelp.Instance },
        { "EquipmentTips", () => EquipmentTips.Instance },
        { "EquipmentGemTips", () => EquipmentGemTips.Instance },
        { "GemSetHelp", () => GemSetHelp.Instance },
        { "RemixHelp", () => RemixHelp.Instance },
        { "HLTrain", () => HLTrain.Instance },
        { "LHTips", () => LHTips.Instance },
        { "SkillPanel", () => SkillPanel.Instance },
        { "SpiritPanel", () => SpiritPanel.Instance },
        { "SpiritUpgradePanel", () => SpiritUpgradePanel.Instance },
        { "TalismanHelp", () => TalismanHelp.Instance },
        { "TalismanTips", () => TalismanTips.Instance },
        { "TalismanUpgradeTips", () => TalismanUpgradeTips.Instance },
        { "UnlockHLPanel", () => UnlockHLPanel.Instance },
        { "ActivityPanel", () => ActivityPanel.Instance },
        { "AchievementPanel", () => AchievementPanel.Instance },
        { "TaskPanel", () => TaskPanel.Instance },
        { "DailySign", () => DailySign.Instance },
        { "SevenDaySign", () => SevenDaySign.Instance },
        { "LuckyLottery", () => LuckyLottery.Instance },
        { "LuckyLotteryResult", () => LuckyLotteryResult.Instance },
        { "LuckyLotteryTips", () => LuckyLotteryTips.Instance },
        { "RankList", () => RankList.Instance },
        { "MatchPanel", () => MatchPanel.Instance },
        { "QuickMatchPanel", () => QuickMatchPanel.Instance },
        { "QuickMatchRule", () => QuickMatchRule.Instance },
        { UIName.DailyMatchPanel, () => DailyMatchPanel.Instance },
        { UIName.DailyMatchRule, () => DailyMatchRule.Instance },
        { UIName.DailyMatchJinbiHelpUI, () => DailyMatchJinbiHelpUI.Instance },
        { UIName.DailyMatchYuanbaoHelpUI, () => DailyMatchYuanbaoHelpUI.Instance },
        { UIName.MatchRankPanel, () => MatchRankPanel.Instance },
        { UIName.EndMatchResultPanel, () => EndMatchResultPanel.Instance },
        { UIName.ExitMatchResultPanel, () => ExitMatchResultPanel.Instance },
        { UIName.SelectBattery, () => SelectBattery.Instance },
        { "FishingBattleUI", () => FishingBattleUI.Instance },
        { "FishList", () => FishList.Instance },
        { "HelpGameUI", () => HelpGameUI.Instance },
        { "CheckoutSuccess", () => CheckoutSuccess.Instance },
        { "CheckoutFailed", () => CheckoutFailed.Instance },
        { "AddScrollNum", () => AddScrollNum.Instance },
        { "SkillDescUI", () => SkillDescUI.Instance },
        { "Bag", () => Bag.Instance },
        { "SellPanel", () => SellPanel.Instance },
        { "ResolvePanel", () => ResolvePanel.Instance },
        { "UsePropPanel", () => UsePropPanel.Instance },
        { "ConsignPanel", () => ConsignPanel.Instance },
        { "AuctionPanel", () => AuctionPanel.Instance },
        { "Shop", () => Shop.Instance },
        { "BuyNumTipsUI", () => BuyNumTipsUI.Instance },
        { "ShopBuyGold", () => ShopBuyGold.Instance },
        { "ShopBuyStrength", () => ShopBuyStrength.Instance },
        { "ShopBuyChY", () => ShopBuyChY.Instance },
        { "SelectChY", () => SelectChY.Instance },
        { "FirstPay", () => FirstPay.Instance },
        { "FriendPanel", () => FriendPanel.Instance },
        { "DeleteFriendPanel", () => DeleteFriendPanel.Instance },
        { "SearchFriendPanel", () => SearchFriendPanel.Instance },
        { "Mail", () => Mail.Instance },
        { "GuildPanel", () => GuildPanel.Instance },
        { "GuildMessage", () => GuildMessage.Instance },
        { "SearchGuild", () => SearchGuild.Instance },
        { "CreateGuild", () => CreateGuild.Instance },
        { "GuildDonation", () => GuildDonation.Instance },
        { "GuildChangeMaster", () => GuildChangeMaster.Instance },
        { "GuildSkillUI", () => GuildSkillUI.Instance },
        { "GuildSkillHelpUI", () => GuildSkillHelpUI.Instance },
        { "GuildSSCF", () => GuildSSCF.Instance },
        { "GuildCopySelect", () => GuildCopySelect.Instance },
        { "GuildRedEnvelopes", () => GuildRedEnvelopes.Instance },
        { "OpenGuildRedEnvelope", () => OpenGuildRedEnvelope.Instance },
        { "SendGuildRedEnvelope", () => SendGuildRedEnvelope.Instance },
        { "gvg_honour", () => ClubMatchHonour.Instance },
        { "gvg_member", () => ClubMatchMember.Instance },
        { "gvg_reward", () => ClubMatchReward.Instance },
        { "gvg_select", () => ClubMatchBattle.Instance },
        { "gvg_ranklist", () => ClubMatchRankList.Instance },
        { "gvg_help", () => ClubMatchHelp.Instance },
    };

    /// <summary>
    /// The forms opened and not yet removed, by the name they were opened by.
    /// </summary>
    private readonly Dictionary<string, BaseUIForm> opened = new Dictionary<string, BaseUIForm>();

    public void ShowUIForms(string name, params object[] args)
    {
        Func<BaseUIForm> form;
        // An unknown name is logged and ignored, so a misspelt name shows nothing instead of
        // throwing.
        if (!registry.TryGetValue(name, out form))
        {
            Debug.Log("UIManager: no form named " + name);
            return;
        }
        // The factory reads the form's Instance, which builds the form on first use. Different
        // names, such as MainLogin and Login, can lead to the same form.
        BaseUIForm baseUIForm = form();
        if (baseUIForm.FormMode == UIFormMode.Normal)
        {
            // Only other Normal forms that are still showing are hidden; popups and pages already
            // hidden stay as they are, and the form being opened never hides itself.
            foreach (KeyValuePair<string, BaseUIForm> page in new List<KeyValuePair<string, BaseUIForm>>(opened))
            {
                if (page.Value != baseUIForm && page.Value.FormMode == UIFormMode.Normal && page.Value.isShowing)
                {
                    // Each hidden page is stored under the name it was opened by, so closing puts
                    // it back under that name. For example, with page A showing, opening page B
                    // stores A in B.LastForm and hides A.
                    baseUIForm.LastForm[page.Key] = page.Value;
                    page.Value.Hide();
                }
            }
        }
        // Opening a name again overwrites its entry, and the form is recorded before it gets data
        // or is displayed.
        opened[name] = baseUIForm;
        Debug.Log("UIManager: show " + name);
        // Arguments are stored before Display, so a form's opening code can read what SetData
        // kept; SkillDescUI reads its skill id this way.
        baseUIForm.SetData(args);
        baseUIForm.Display();
    }

    /// <summary>
    /// Shows a one-shot tip, such as a floating number.
    /// </summary>
    public void ShowUIForms(BaseTips tips, params object[] args)
    {
        // Tips are neither registered nor recorded in opened, so CloseOrReturnUIForms,
        // IsShowUIForm and GetBaseUIForm never see them.
        tips.SetData(args);
        tips.Display();
    }

    /// <summary>
    /// Closes the form; a page goes back to the pages it hid.
    /// </summary>
    public void CloseOrReturnUIForms(string name)
    {
        BaseUIForm baseUIForm;
        // A name that was never shown, or has already been removed, is ignored.
        if (!opened.TryGetValue(name, out baseUIForm))
        {
            return;
        }
        Debug.Log("UIManager: close " + name);
        // The form stays in opened after closing; only RemoveUIForm or CleanUIForms take it out.
        baseUIForm.Hiding();
        if (baseUIForm.FormMode == UIFormMode.Normal)
        {
            // The pages this one hid are redisplayed and re-entered in opened under their names,
            // even if they were removed in the meantime.
            foreach (KeyValuePair<string, BaseUIForm> last in new List<KeyValuePair<string, BaseUIForm>>(baseUIForm.LastForm))
            {
                opened[last.Key] = last.Value;
                last.Value.Redisplay();
            }
            // Clearing LastForm stops a later close of this page from bringing back the same pages
            // again.
            baseUIForm.LastForm.Clear();
        }
    }

    /// <summary>
    /// Forgets the form, so the manager no longer counts it as opened.
    /// </summary>
    public void RemoveUIForm(string name)
    {
        // Removing a name that is not present does nothing.
        opened.Remove(name);
    }

    public bool IsShowUIForm(string name)
    {
        BaseUIForm baseUIForm;
        // A form still recorded but hidden counts as not shown.
        return opened.TryGetValue(name, out baseUIForm) && baseUIForm.isShowing;
    }

    /// <summary>
    /// Hides every opened form and forgets them all.
    /// </summary>
    public void CleanUIForms()
    {
        // Each LastForm list is cleared before hiding, so a later close brings no page back.
        foreach (BaseUIForm baseUIForm in new List<BaseUIForm>(opened.Values))
        {
            baseUIForm.LastForm.Clear();
            baseUIForm.Hide();
        }
        // After this no form is recorded, so the next page shown hides nothing.
        opened.Clear();
    }

    /// <summary>
    /// The opened form of this name, or null when it is not open.
    /// </summary>
    public BaseUIForm GetBaseUIForm(string name)
    {
        // Gives null for a name never shown or removed; a closed form that is still recorded is
        // returned.
        BaseUIForm baseUIForm;
        opened.TryGetValue(name, out baseUIForm);
        return baseUIForm;
    }
}
