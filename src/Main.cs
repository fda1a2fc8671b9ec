/*
 * Starts the game from the first scene. Awake puts the main-thread dispatcher, the protocol
 * listener, the entity manager, a disabled motion blur and the photo helper on this object. Start
 * then reads the table config, registers the UI item classes, creates the channel from the build
 * config, adds WeChat pay to the main camera, and starts a coroutine that fills the loading bar
 * and opens the login form. Update counts down the stamina timer, and OnApplicationPause records
 * the pause state that the links read. ConfirmGotoMainLogin closes both links and all forms to go
 * back to login. The static id table has 4 rows of 32 entries, built when the class loads, so
 * uChairIdCannonIdConfig[2][4] is "2_5".
 */
using System.Collections;
using System.Linq;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The start component, on the first scene's "Main" object. It puts the game's services on that
/// object, reads the settings and tables, registers the UI classes of the packages' items, shows
/// the loading screen and then the login form.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Set while the application is paused; the links then skip the packets that may wait.
    /// </summary>
    public static bool pauseStatus;
    /// <summary>
    /// When the application last came back from a pause.
    /// </summary>
    public static float PauseContinueTime;
    /// <summary>
    /// 每个座位（uniqueChairID，0-3）的每个炮台（cannonID - 1）的子弹和技能记录id，如 "2_5"
    /// </summary>
    public static string[][] uChairIdCannonIdConfig = Enumerable.Range(0, 4).Select(chair => Enumerable.Range(1, 32).Select(cannon => chair + "_" + cannon).ToArray()).ToArray();
    /// <summary>
    /// 体力恢复倒计时（秒），比武场设置，每帧减去经过的时间
    /// </summary>
    public static float fDownTimes;

    /// <summary>
    /// Unity calls Awake before Start, so these components are already on the object before any
    /// table, channel or UI work in Start.
    /// </summary>
    void Awake()
    {
        // Loom's Update is what runs the actions that other threads queue, so without this
        // component, work queued from socket or HTTP threads would never run on the main thread.
        gameObject.AddComponent<Loom>();
        gameObject.AddComponent<ProtoListener>();
        gameObject.AddComponent<EntityManager>();
        // It is added but switched off, so it has no effect until its enabled flag is set to true.
        gameObject.AddComponent<MotionBlurEffect>().enabled = false;
        gameObject.AddComponent<AndroidPhoto>();
    }

    void Start()
    {
        // Writes the product name and the URL from the current build config to the log, which
        // shows which build and which server address this run uses.
        Debug.Log("Main: " + AndroidBuildConfig.Current.productName + " " + AndroidBuildConfig.Current.GetUrl());
        // This call matters only for its side effect. The first GetInstance runs the private
        // constructor, which reads Tables/TableConfig and records the key field of each table. The
        // rows themselves load later, on the first GetDict for each type. If that asset is
        // missing, Resources.Load returns null, reading its text throws, and Start stops before
        // the loading screen.
        LoadTables.GetInstance();
        // Must run before any form builds these items, so that FairyGUI creates each one as the
        // class registered for its URL and not as a plain component.
        RegisterItemClasses();
        // The channel is kept in a static field, so other code can reach it. It is created from
        // the channelID of the build config before the login form opens.
        ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(AndroidBuildConfig.Current.channelID);
        ChannelAbstractFactory.channel.CheckComponent(false);
        // Camera.main finds the camera tagged MainCamera and gives null when there is none, so the
        // scene needs such a camera or this line throws.
        Camera.main.gameObject.AddComponent<WechatPay>();
        // The coroutine runs on this component and stops if the Main object is disabled or
        // destroyed before it finishes.
        StartCoroutine(Loading());
    }

    void Update()
    {
        // The timer is only decreased while it is positive, so it can end slightly below zero. For
        // example, 0.01 seconds left and a 0.016 second frame leave -0.006, and the timer then
        // stays there until it is set again.
        if (fDownTimes > 0)
        {
            fDownTimes -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it comes
    /// back. The static flag lets code on other objects check the state without a reference to
    /// Main.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        pauseStatus = pause;
        if (!pause)
        {
            // Time.time is scaled game time since startup, so anything compared with this value
            // must also use Time.time.
            PauseContinueTime = Time.time;
        }
    }

    /// <summary>
    /// The classes the packages' items are made as.
    /// </summary>
    private static void RegisterItemClasses()
    {
        // Each call maps one package item URL to the class FairyGUI builds for it. One class can
        // serve several items: TitleItem is used for eight packages, ModelView for three and
        // GoldContent for two.
        UIObjectFactory.SetPackageItemExtension("ui://LoginPackage/serverItem", typeof(ServerSelItem));
        UIObjectFactory.SetPackageItemExtension("ui://LoginPackage/tabItem", typeof(ServerTabItem));
        UIObjectFactory.SetPackageItemExtension("ui://BagPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://BagPackage/mybag", typeof(MyBagContent));
        UIObjectFactory.SetPackageItemExtension("ui://BagPackage/bagItem", typeof(BagItem));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPackage/shopItem", typeof(ShopItem));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPackage/own", typeof(MoneyComponent));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPackage/dailyGiftItem", typeof(DailyGiftBagItem));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPackage/giftBagRewardItem", typeof(GiftBagRewardItem));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPackage/monthlyCardItem", typeof(MonthlyCardItem));
        // All the items of BizPackage are registered together. A new item in a package needs its
        // own line here, or it is built without its class.
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/biz_buy", typeof(Auction_buy));
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/sell", typeof(Auction_bag));
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/history", typeof(Auction_BizHistory));
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/gold", typeof(GoldContent));
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/saled", typeof(Auction_sellContent));
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/itemInfo", typeof(Auction_ItemInfo));
        UIObjectFactory.SetPackageItemExtension("ui://BizPackage/sellItem", typeof(Auction_sellItem));
        UIObjectFactory.SetPackageItemExtension("ui://ActivityPackage/paySignItem", typeof(PaySignItem));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/roleContent", typeof(RoleContent));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/moneyContent", typeof(MoneyContent));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/goldContent", typeof(GoldContent));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/topNews", typeof(TopNews));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/itemIcon", typeof(ItemIcon));
        UIObjectFactory.SetPackageItemExtension("ui://VipPackage/descItem", typeof(VIPDescItem));
        // HLTrainPackage items appear in two places in this list, as do MainuiPackage, pvpPackage
        // and ActivityPackage. Even so, every URL in the list is registered only once.
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/propertyDetailItem", typeof(PropertyDetailItem));
        UIObjectFactory.SetPackageItemExtension("ui://TipsPackage/getWayItem", typeof(GetWayItem));
        UIObjectFactory.SetPackageItemExtension("ui://RolePackage/modelView", typeof(ModelView));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/littleChat", typeof(LittleChat));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/chatPanel", typeof(ChatPanel));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/checkPoint", typeof(CheckPoint));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/chapterReward", typeof(ChapterReward));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/chapterTarget", typeof(ChapterTarget));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/chapterMonster", typeof(ChapterMonster));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/rewardItem", typeof(ChapterRewardItem));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/rankItem", typeof(CheckPointRankItem));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/raidItem", typeof(ChapterRaidItem));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/strength", typeof(StrengthContent));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/checkoutTarget", typeof(CheckoutTarget));
        UIObjectFactory.SetPackageItemExtension("ui://ChapterPackage/prizeGridItem", typeof(PrizeGridItem));
        UIObjectFactory.SetPackageItemExtension("ui://RoomPackage/selectHillItem", typeof(SelectHillItem));
        UIObjectFactory.SetPackageItemExtension("ui://RoomPackage/mountainRankItem", typeof(MountainRankItem));
        UIObjectFactory.SetPackageItemExtension("ui://RoomPackage/selectBatteryItem", typeof(SelectBatteryItem));
        UIObjectFactory.SetPackageItemExtension("ui://RoomPackage/selectFinishBatteryItem", typeof(SelectFinishBatteryItem));
        // These URLs use the package name as written, equipmentPackage with a lower-case first
        // letter, which is different from most other packages here.
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/create", typeof(EquipmentCreate));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/strengthen", typeof(EquipmentStrengthen));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/inlay", typeof(EquipmentGem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/remix", typeof(RemixGem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/createItem", typeof(EquipmentCreateItem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/materialItem", typeof(EquipmentMaterialItem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/equipmentIcon", typeof(EquipmentIcon));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/strengthenItem", typeof(EquipmentStrengthenItem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/gemItem", typeof(EquipmentGemItem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/gemSetItem", typeof(EquipmentGemSetItem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/remixGemItem", typeof(RemixGemItem));
        UIObjectFactory.SetPackageItemExtension("ui://equipmentPackage/tipsGemItem", typeof(EquipmentTips_GemItem));
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/hlItemIcon", typeof(HLItemIcon));
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/skillItem", typeof(SkillItem));
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/skillIcon", typeof(SkillIcon));
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/equipItem", typeof(EquipItem));
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/magic", typeof(HLTrain_Talisman));
        UIObjectFactory.SetPackageItemExtension("ui://HLTrainPackage/modelView", typeof(ModelView));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/huluContent", typeof(HuluContent));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/bookContent", typeof(BookContent));
        UIObjectFactory.SetPackageItemExtension("ui://MagicPackage/spiritItem", typeof(SpiritItem));
        UIObjectFactory.SetPackageItemExtension("ui://MagicPackage/spiritUpgradeItem", typeof(SpiritUpgradeItem));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/waInfo1", typeof(WaInfo1));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/waInfo2", typeof(WaInfo2));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/fightItem", typeof(ContestFightItem));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/rewardItem", typeof(PvpRewardItem));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/rankItem", typeof(ContestRankItem));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/resultItem", typeof(PvpResultItem));
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://ActivityPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://ActivityPackage/accumulatedPayItem", typeof(AccumulatedPayItem));
        UIObjectFactory.SetPackageItemExtension("ui://ActivityPackage/sevenDaySignItem", typeof(SevenDaySignItem));
        // The item named coupon in ActivityPackage is built as LuckyLotterContent. The URL and the
        // class name do not need to match.
        UIObjectFactory.SetPackageItemExtension("ui://ActivityPackage/coupon", typeof(LuckyLotterContent));
        UIObjectFactory.SetPackageItemExtension("ui://SignPackage/dailyItem", typeof(SignDailyItem));
        UIObjectFactory.SetPackageItemExtension("ui://TaskPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://TaskPackage/taskItem", typeof(TaskItem));
        UIObjectFactory.SetPackageItemExtension("ui://RankPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://RankPackage/rankItem", typeof(RankItem));
        UIObjectFactory.SetPackageItemExtension("ui://RankPackage/rewardItem", typeof(RankRewardItem));
        UIObjectFactory.SetPackageItemExtension("ui://MatchPackage/dailyRoom", typeof(DailyMatchRoom));
        UIObjectFactory.SetPackageItemExtension("ui://MatchPackage/ticket", typeof(TicketContent));
        UIObjectFactory.SetPackageItemExtension("ui://MatchPackage/resultItem", typeof(EndMatchResultItem));
        UIObjectFactory.SetPackageItemExtension("ui://GameuiPackage/taskRewardItem", typeof(ClassicalTaskRewardItem));
        UIObjectFactory.SetPackageItemExtension("ui://GameuiPackage/modelView", typeof(ModelView));
        UIObjectFactory.SetPackageItemExtension("ui://GameuiPackage/skillIconItem", typeof(BattleSkillIconItem));
        UIObjectFactory.SetPackageItemExtension("ui://GameuiPackage/propItem", typeof(BattlePropItem));
        UIObjectFactory.SetPackageItemExtension("ui://GameuiPackage/gateTargetItem", typeof(GateTargetItem));
        UIObjectFactory.SetPackageItemExtension("ui://GameuiPackage/fishListItem", typeof(FishListItem));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/chatContent", typeof(ChatContent));
        UIObjectFactory.SetPackageItemExtension("ui://MainuiPackage/chatFriendItem", typeof(ChatFriendItem));
        UIObjectFactory.SetPackageItemExtension("ui://FriendsPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://FriendsPackage/friendItem", typeof(FriendItem));
        UIObjectFactory.SetPackageItemExtension("ui://FriendsPackage/addFriendItem", typeof(AddFriendItem));
        // The mail list item uses the general TabButton class rather than its own class.
        UIObjectFactory.SetPackageItemExtension("ui://EmailPackage/mailItem", typeof(TabButton));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/guildItem", typeof(GuildAdd));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/memberItem", typeof(GuildMemberInfo));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/titleItem", typeof(TitleItem));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/skillGridItem", typeof(GuildSkillGridItem));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/skillInfoItem", typeof(GuildSkillInfoItem));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/sscfRewardItem", typeof(GuildSSCFReward));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/sscfGetRewardItem", typeof(GuildSSCFGetReward));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/sscfCutScene", typeof(GuildSSCFCutScene));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/redEnvelopeItem", typeof(GuildRedEnvelope));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/redEnvelopeReciver", typeof(RedEnvelopeReciver));
        UIObjectFactory.SetPackageItemExtension("ui://ClubPackage/sendRedEnvelopeItem", typeof(SendRedEnvelopeContent));
        // This pvpPackage item is registered apart from the other pvpPackage entries, after all
        // the ClubPackage entries.
        UIObjectFactory.SetPackageItemExtension("ui://pvpPackage/clubHonourItem", typeof(ClubHonourItem));
    }

    /// <summary>
    /// Shows LoadingUI, then moves its bar forward one step per frame, with no other work between
    /// the steps, and then opens the login form.
    /// </summary>
    private IEnumerator Loading()
    {
        UIManager.Instance.ShowUIForms("LoadingUI", LoadingType.Load);
        // Progress takes the values 0, 20, 40, 60, 80 and 100, so SetValue is called six times and
        // the last call is 100 out of 100.
        for (int progress = 0; progress <= 100; progress += 20)
        {
            LoadingUI.Instance.SetValue(progress, 100);
            // Yielding null waits one frame, so each step of the bar is drawn before the next one
            // is set.
            yield return null;
        }
        // Runs in the frame after the step at 100, so the full bar has been drawn once before the
        // login form opens.
        UIManager.Instance.ShowUIForms("MainLogin");
    }

    /// <summary>
    /// The chosen server's name as zone and name: "1区-本地服务器" gives { "1区", "本地服务器" }.
    /// </summary>
    public static string[] serverNameSplit()
    {
        // The split happens at every '-'. A name without one gives a one-element array, so a
        // caller that reads index 1 will throw. A name with more dashes gives more than two parts.
        // If no server is selected, selectedServices is null and this throws.
        return MainLogin.selectedServices.Name.Split('-');
    }

    /// <summary>
    /// Back to the login form: every form is closed and the links are dropped.
    /// </summary>
    public static void ConfirmGotoMainLogin()
    {
        // The null checks allow this to run when either link was never created, for example before
        // entering a room.
        if (Network.PlazaNetwork != null)
        {
            Network.PlazaNetwork.Close();
        }
        if (Network.FishNetwork != null)
        {
            Network.FishNetwork.Close();
        }
        // Forms are cleared first, so the login form opened on the next line is not among the
        // forms removed.
        UIManager.Instance.CleanUIForms();
        UIManager.Instance.ShowUIForms("MainLogin");
    }
}
