/*
 * Builds and drives the role-information popup: on refresh it fetches the player profile, the
 * player's batteries, their equipment and property bonuses, and shows the battery centred in a
 * looping, scaled 3D carousel. Two async chains run from OnRefreshData: getProperty fills
 * propertyMap, and refresh fills the profile and then batteryCache. Scrolling picks the current
 * battery (currenetBattery), and SyncBattery then shows its level, mirror, equipment, talisman and
 * properties. For each battery, SyncBattery uses the cached data if present and otherwise fetches
 * it, and the fetch callback redraws. close clears the per-battery caches so the next opening
 * fetches fresh data.
 */
using UnityEngine;
using System.Collections.Generic;
using static Network;
using UnityEngine.Events;
using System;
using cn.sharesdk.unity3d;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using Newtonsoft.Json;
using FairyGUI;

public class RoleMessage : BaseUIForm {
    private GComponent nameAndHead;
    private GLoader vipPoint;
    private GTextField nickName;
    private GTextField uid;
    private GTextField rate;
    private GButton bindingPhone;
    private GButton byMobile;
    private GObject clubInfo;
    private GObject noClubInfo;
    private GLoader clubLogo;
    private GTextField clubName;
    private GLoader headIcon;
    private GButton contactService;
    private GButton gameSetButton;
    private GButton impalement;
    private List<GTextField> playerProperty;
    private GTextField fightPower;
    private GButton degrees;
    private GList batteryList;
    private GTextField level;
    private GTextField batteryName;
    private GTextField fightValue;
    private GTextField batteryProperty;
    private List<EquipmentIcon> dressItems; //装备按钮
    private EquipmentIcon soulLock; //灵犀镜
    private EquipmentIcon talisman; //法宝
    private bool haveAwean;
    private bool syncPhone;
    private PlayerData playerData;

    private static RoleMessage instance;

    /// <summary>
    /// Lazily created shared form, set to popup mode the first time it is read.
    /// </summary>
    public static RoleMessage Instance {
        get {
            if (instance == null) {
                instance = new RoleMessage();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    /// <summary>
    /// Per-battery caches are keyed by battery id, and each is filled the first time that battery
    /// becomes current.
    /// </summary>
    private int repMintionClick = 0;    //重铸密钥次数
    private List<BatteryData> batteryCache;                 //炮台缓存
    private Dictionary<int, TalismanData> talisMap = new Dictionary<int, TalismanData>();  //对应炮台的法宝             
    private Dictionary<int, List<PropertyData>> propertyMap = new Dictionary<int, List<PropertyData>>();    //属性缓存
    /// <summary>
    /// Maps battery id to the EPID equipped on it, so ItemRenderer can dress the carousel model.
    /// </summary>
    private Dictionary<int, int> BatteryDlwMap = new Dictionary<int, int>(); //对应炮台的镜
    private BatteryData currenetBattery;                    //当前显示的炮台信息
    private Dictionary<int, EquipListData> lxList = new Dictionary<int, EquipListData>();        //灵犀镜列表
    private Dictionary<int, List<EquipmentInfo>> fabaoList = new Dictionary<int, List<EquipmentInfo>>(); //装备列表
    private int currentLXTL;                                //当前装备的灵犀镜编号
    private Dictionary<int, EquipDetailsData> lxDetailsMap = new Dictionary<int, EquipDetailsData>();    //灵犀镜详情
    /// <summary>
    /// Index in batteryCache of the centred battery; kept across refreshes so a reload returns to
    /// the same position.
    /// </summary>
    private int lastCannonIndex;                            //最近的炮台位置
    private int currentLxIndex;                             //当前灵犀镜索引
    private Texture2D icon;                                 //头像
    private string name;                                    //头像名称

    //function
    protected override void OnInit() {
        base.OnInit();
        playerProperty = new List<GTextField>();
        dressItems = new List<EquipmentIcon>();
        // Every GetChild lookup below depends on the component names inside the
        // RolePackage/RoleMessage UI package.
        contentPane = UIPackage.CreateObject("RolePackage", "RoleMessage").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        nameAndHead = content.GetChild("icon").asCom;
        vipPoint = content.GetChild("vipProgressIcon").asLoader;
        nickName = content.GetChild("nickName").asTextField;
        uid = content.GetChild("uid_num").asTextField;
        rate = content.GetChild("times_num").asTextField;
        bindingPhone = content.GetChild("binding").asButton;
        byMobile = content.GetChild("Yibinding").asButton;
        clubInfo = content.GetChild("guildInfo");
        noClubInfo = content.GetChild("icon_no");
        clubLogo = content.GetChild("icon_club").asLoader;
        clubName = content.GetChild("name_guild").asTextField;
        headIcon = nameAndHead.GetChild("icon").asCom.GetChild("icon").asLoader;
        GObject closeButton = content.GetChild("frame").asCom.GetChild("closeButton");
        closeButton.onClick.Set(close);
        contactService = content.GetChild("kefu").asButton;
        gameSetButton = content.GetChild("set").asButton;
        degrees = content.GetChild("rise").asButton;
        fightPower = content.GetChild("wuligj_title").asTextField; ;
        //PlayerProperty
        fightValue = content.GetChild("zhanli_num").asTextField;
        // Order matters: SyncProperty shows indexes 0-3 as plain numbers and indexes 4 and above
        // as percentages, and passes the index to GetPropertySum.
        playerProperty.Add(content.GetChild("shengmin").asTextField);
        playerProperty.Add(content.GetChild("wuligj").asTextField);
        playerProperty.Add(content.GetChild("wulify").asTextField);
        playerProperty.Add(content.GetChild("fashufy").asTextField);
        playerProperty.Add(content.GetChild("ts_baoji").asTextField);
        playerProperty.Add(content.GetChild("ts_zhongji").asTextField);
        playerProperty.Add(content.GetChild("ts_bisha").asTextField);
        playerProperty.Add(content.GetChild("ts_huixin").asTextField);
        playerProperty.Add(content.GetChild("shengminjc").asTextField);
        playerProperty.Add(content.GetChild("jishulq").asTextField);
        playerProperty.Add(content.GetChild("wulijc").asTextField);
        playerProperty.Add(content.GetChild("wulijs").asTextField);
        playerProperty.Add(content.GetChild("fashujc").asTextField);
        playerProperty.Add(content.GetChild("fashujs").asTextField);
        playerProperty.Add(content.GetChild("baokanglv").asTextField);
        playerProperty.Add(content.GetChild("blood").asTextField);
        //dressItems
        dressItems.Add(content.GetChild("clothes") as EquipmentIcon);
        dressItems.Add(content.GetChild("xianlian") as EquipmentIcon);
        dressItems.Add(content.GetChild("jiezhi1") as EquipmentIcon);
        dressItems.Add(content.GetChild("jiezhi2") as EquipmentIcon);
        soulLock = content.GetChild("linhu") as EquipmentIcon;
        talisman = content.GetChild("fabao") as EquipmentIcon;
        //Battery
        batteryList = content.GetChild("walist").asCom.GetChild("walist").asList;
        level = content.GetChild("level").asTextField;
        batteryName = content.GetChild("name").asTextField;
        batteryProperty = content.GetChild("wazhanli_num").asTextField;
        // The virtual, looping list builds only visible items, and ItemRenderer maps each one back
        // to batteryCache through its item index.
        batteryList.SetVirtualAndLoop();
        batteryList.itemRenderer = ItemRenderer;
        gameSetButton.onClick.Set(() => {
            UIManager.Instance.ShowUIForms("GameSet");
        });
        degrees.onClick.Set(() => {
            UIManager.Instance.ShowUIForms("VIPPanel");
        });

        content.GetChild("gift").onClick.Set(() => {
            UIManager.Instance.ShowUIForms("ExchangeCDKey");
        });

        bindingPhone.onClick.Set(binding);
        contactService.onClick.Set(() => {
            CallSkd.startCustomer(MainUI.LoginMsg.szNickname, PlayerPrefs.GetString("account"));
        });
        //按渠道决定是否显示绑定相关按钮
        GButton btn1 = bindingPhone;
        // The channel decides whether the bind, already-bound and gift buttons appear at all;
        // changeIcon later switches between the two bind buttons only when this is true.
        bool state = ChannelAbstractFactory.channel.IsCanBindMobile();
        byMobile.visible = state;
        content.GetChild("gift").visible = state;
        btn1.visible = state;

        // The scroll handler rescales items and detects when another battery becomes centred.
        batteryList.scrollPane.onScroll.Add(onScorll);
    }

    protected override void OnRefreshData() {
        base.OnRefreshData();
        // Both requests are async, so SyncProperty may run before propertyMap is filled and then
        // show zeros.
        getProperty();
        refresh();
    }
    #region Function

    /// <summary>
    /// Looks up the battery by item index i; if BatteryDlwMap has an entry, passes a one-item list
    /// holding that equipment id, otherwise null so the model loads undressed.
    /// </summary>
    private void ItemRenderer(int i, GObject go) {
        ModelView batteryView = (ModelView)go;
        //判断炮台是否已经佩戴装备
        List<EquipmentInfo> currentEquip= null;
        if (BatteryDlwMap.ContainsKey(batteryCache[i].id)){
            EquipmentInfo info = new EquipmentInfo();
            info.EquipmentId = BatteryDlwMap[batteryCache[i].id];
            currentEquip = new List<EquipmentInfo>();
            currentEquip.Add(info);
        }  
        batteryView.LoadModel(batteryCache[i].id, batteryCache[i], currentEquip, new Vector3(0f, -2f, 12f), new Vector3(10f, 180f, 1f), false, null, false);
    }

    public void refresh() {
        // The profile response goes to changeIcon, which then starts the battery chain.
        Singleton<HttpHelper>.Instance.requestUIDTimeAsync<PlayerData>("InterfaceQpApi/User/UserGetUserInfo.aspx", changeIcon, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void changeIcon(HttpConvert result) {
        headIcon.url = "ui://HuluUi/head_icon";
        playerData = (PlayerData)result.data;
        nickName.text = playerData.NickName;
        uid.text = playerData.UID.ToString();
        // A zero Ratio uses a fixed string (120); otherwise it is formatted into string 244.
        if(playerData.Ratio != 0) {
            rate.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(244).msg,playerData.Ratio);
        } else {
            rate.text = LoadTables.GetInstance().GetValue<Game_StringTable>(120).msg;
        }
        vipPoint.url = string.Format("ui://HuluUi/head_vip{0}", playerData.VIPLevel);
        clubLogo.url = string.Format("ui://HuluUi/club_icon0{0}", playerData.ClubLogo);
        clubName.text = playerData.ClubName;
        clubInfo.visible = playerData.ClubID != 0;
        noClubInfo.visible = playerData.ClubID == 0;
        // binding() reads this flag to skip the bind panel once a phone is bound.
        syncPhone = playerData.IsBindTel == 1;
        if (ChannelAbstractFactory.channel.IsCanBindMobile()) {
            bindingPhone.visible = playerData.IsBindTel != 1;
            byMobile.visible = playerData.IsBindTel == 1;
        }

        Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", delegate (HttpConvert result2) {
            if (result2.code == 0) {
                batteryCache = (List<BatteryData>)result2.data;
                // Reuses the last centred index, so the new list must have at least
                // lastCannonIndex + 1 entries.
                currenetBattery = batteryCache[lastCannonIndex];
                Singleton<HttpHelper>.Instance.requestUIDTimeAsync<List<FortEquipmentId>>("InterfaceQpApi/Equipment/AllFortEquipment.aspx", delegate (HttpConvert res3) {
                    if (res3.code == 0) {
                        // Rebuilt from scratch on each response; Add throws if two entries share a
                        // BatteryID.
                        BatteryDlwMap.Clear();
                        if (res3.data != null) {
                            List<FortEquipmentId> ids = (List<FortEquipmentId>)res3.data;
                            for (int i = 0; i < ids.Count; i++) {
                                BatteryDlwMap.Add(ids[i].BatteryID, ids[i].EPID);
                            }
                        }
                        // Re-renders the visible models so they pick up the equipment just mapped.
                        batteryList.RefreshVirtualList();
                    }
                }, MainUI.LoginMsg.dwUserID.ToString());
                batteryList.numItems = batteryCache.Count;
                // onScorll calls SyncBattery only when the centred index changes; the check below
                // runs it when the index stays the same, so the panel is filled on every refresh.
                int prevCannonIndex = lastCannonIndex;
                onScorll();
                if(lastCannonIndex == prevCannonIndex) {
                    SyncBattery();
                }

                //把戰力累加
                int sumFight = 0;
                // The total shown is the sum of TotalCE over all batteries, not just the centred
                // one.
                for(int i =0;i<batteryCache.Count;i++) {
                    sumFight += batteryCache[i].TotalCE();
                }
                fightValue.text = sumFight.ToString();
            }
            // Runs whether or not the request succeeded, using whatever numItems currently holds.
            batteryList.ScrollToView(batteryList.numItems - 1);
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void SyncBattery() {
        CannonTable table = LoadTables.GetInstance().GetValue<CannonTable>(currenetBattery.id);
        batteryProperty.text = currenetBattery.TotalCE().ToString();
        // Splits level into a tier and a step of 1-10, e.g. 23 gives tier 3 step 3, 20 gives tier
        // 2 step 10, and 0 gives 0/0, which shows string 315.
        int cLevel = currenetBattery.level % 10 == 0 ? currenetBattery.level / 10 : currenetBattery.level / 10 + 1;
        int level = cLevel == 0 ? 0 : currenetBattery.level % 10 == 0 ? 10 : currenetBattery.level % 10;
        // The local level shadows the field, hence this.level for the text field.
        this.level.text = cLevel == 0 && level == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(315).msg : UIUtility.Instance.GetQualityCannonName(cLevel, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(level)), false);
        batteryName.text = UIUtility.Instance.GetQualityCannonName(cLevel, table.cannonName, true);
        // Each part fetches on a cache miss, and its callback redraws; on a hit it redraws from
        // the cache.
        if (!lxList.ContainsKey(currenetBattery.id)) {
            getLxList();
        } else refreshLXL();
        if (!fabaoList.ContainsKey(currenetBattery.id)) {
            GetEquip();
        } else RefreshEquip();
        if (!talisMap.ContainsKey(currenetBattery.id))
            GetTalismanData();
        else RefreshTalisman();
        SyncProperty();
    }
    /// <summary>
    /// 获取法宝详情
    /// </summary>
    private void GetTalismanData() {
        // Requests the talisman of the current battery by its id; SyncTalisman caches the result.
        Singleton<HttpHelper>.Instance.CommonRequest<TalismanData>("InterfaceQpApi/Magic/MagicDetail.aspx", SyncTalisman, new List<string>() { "userBatteryId" },new List<object>() { currenetBattery.id });
    }
    /// <summary>
    /// 同步相对炮台装备法宝
    /// </summary>
    /// <param name="result"></param>
    private void SyncTalisman(HttpConvert result) {
        // Stores under the battery that is current when the response arrives; Add throws if that
        // id is already cached.
        talisMap.Add(currenetBattery.id, (TalismanData)result.data);
        RefreshTalisman();
    }
    /// <summary>
    /// 刷新法宝
    /// </summary>
    private void RefreshTalisman() {
        // AmuletID 0 means no talisman is equipped, so the slot is cleared.
        if (talisMap[currenetBattery.id].AmuletID != 0) {
            // ShowTalis ignores the index it receives, so the currentLxIndex passed here has no
            // effect on the click.
            talisman.SetData(currentLxIndex, talisMap[currenetBattery.id], ShowTalis);
        } else
            talisman.SetNull();
    }
    /// <summary>
    /// 获取灵犀镜列表
    /// </summary>
    private void getLxList() {
        Singleton<HttpHelper>.Instance.requestGetEquipList<EquipListData>("InterfaceQpApi/battery/FairyList.aspx", delegate (HttpConvert result) {
            if (result.code == 0) {
                // A failed request caches null, so this battery is not requested again until close
                // clears lxList, and refreshLXL shows an empty slot.
                lxList.Add(currenetBattery.id, (EquipListData)result.data);
            } else lxList.Add(currenetBattery.id, null);
            refreshLXL();
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currenetBattery.id.ToString() });
    }
    /// <summary>
    /// 同步灵犀镜装备
    /// </summary>
    private void refreshLXL() {
        if (lxList[currenetBattery.id] != null) {
            //获取当前灵犀镜数据详情
            currentLXTL = lxList[currenetBattery.id].use;
            if (currentLXTL != 0) {
                GetEquipDetail(currentLXTL);
                // Finds the list entry whose RID equals use, and keeps its position for the click
                // handler Show.
                for (int i = 0; i < lxList[currenetBattery.id].List.Count; i++) {
                    if (lxList[currenetBattery.id].List[i].RID == lxList[currenetBattery.id].use) {
                        currentLxIndex = i;
                        soulLock.SetData(currentLxIndex, lxList[currenetBattery.id].List[i], Show);
                        break;
                    }
                }
            } else {
                soulLock.SetNull();
                // Puts a null detail entry in place for this battery, so GetEquipDetail skips the
                // request.
                if (!lxDetailsMap.ContainsKey(currenetBattery.id)) {
                    lxDetailsMap.Add(currenetBattery.id, null);
                }
            }
        } else {
            soulLock.SetNull();
            if (!lxDetailsMap.ContainsKey(currenetBattery.id)) {
                lxDetailsMap.Add(currenetBattery.id, null);
            }
        }
    }
    /// <summary>
    /// 装备列表（不包含灵犀镜）
    /// </summary>
    private void GetEquip() {
        Singleton<HttpHelper>.Instance.requestGetUseEquipmentList<List<EquipmentInfo>>("InterfaceQpApi/Equipment/FortEquipment.aspx", delegate (HttpConvert result) {
            if (result.code == 0) {
                List<EquipmentInfo> ei = (List<EquipmentInfo>)result.data;
                // Caches only a non-empty list, keyed by the FortId in the response; an empty or
                // failed result is not cached, so the next SyncBattery requests again.
                if (ei != null && ei.Count > 0 && !fabaoList.ContainsKey(ei[0].FortId)) {
                    fabaoList.Add(ei[0].FortId, ei);
                }
            }
            RefreshEquip();
            // Re-renders the carousel after the equipment arrives.
            batteryList.RefreshVirtualList();
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currenetBattery.id.ToString() });
    }
    /// <summary>
    /// 刷新装备
    /// </summary>
    private void RefreshEquip() {
        // Each listed item is drawn into its slot, and any of the four slots left unfilled is
        // cleared afterwards.
        if (fabaoList.ContainsKey(currenetBattery.id) && fabaoList[currenetBattery.id] != null) {
            List<int> haveEquip = new List<int>();
            int sign = 0;
            for (int i = 0; i < fabaoList[currenetBattery.id].Count; i++) {
                // Type 3 fills two slots: the first such item goes to index 2 and the next to
                // index 3, e.g. types [1,3,3] fill slots 1, 3 and 4 and clear slot 2.
                if (fabaoList[currenetBattery.id][i].Type == 3) {
                    if (sign == 0) {
                        haveEquip.Add(3);
                        // The list position i is passed so ShowEquip can find the item again when
                        // clicked.
                        dressItems[2].SetData(i, fabaoList[currenetBattery.id][i], ShowEquip);
                        sign++;
                    } else {
                        haveEquip.Add(4);
                        dressItems[3].SetData(i, fabaoList[currenetBattery.id][i], ShowEquip);
                    }
                } else {
                    haveEquip.Add(fabaoList[currenetBattery.id][i].Type);
                    // Other types map straight to index Type - 1.
                    dressItems[fabaoList[currenetBattery.id][i].Type - 1].SetData(i, fabaoList[currenetBattery.id][i], ShowEquip);
                }
            }
            sign = 0;
            for (int i = 0; i < dressItems.Count; i++) {
                if (!haveEquip.Contains(i + 1)) {
                    dressItems[i].SetNull();
                }
            }
        } else {
            for (int i = 0; i < dressItems.Count; i++) {
                dressItems[i].SetNull();
            }
        }
    }
    /// <summary>
    /// 更新炮台属性
    /// </summary>
    private void SyncProperty() {
        if (propertyMap.ContainsKey(currenetBattery.id)) {
            List<PropertyData> pd = propertyMap[currenetBattery.id];
            // If the PA values sum to 0, string 342 is shown, otherwise string 341.
            double fight = 0f;
            for (int i = 0; i < pd.Count; i++) {
                fight += pd[i].PA;
            }
            fightPower.text = fight == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(342).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(341).msg;
            for (int i = 0; i < playerProperty.Count; i++) {
                playerProperty[i].text = i > 3 ? UIUtility.Instance.GetPropertySum(i, pd) + "%" : UIUtility.Instance.GetPropertySum(i, pd).ToString();
            }
        } else {
            // No property data cached for this battery yet, so every field shows zero, with
            // percent fields as "0%".
            for (int i = 0; i < playerProperty.Count; i++) {
                playerProperty[i].text = i > 3 ? "0%" :"0";
            }
        }
    }
    /// <summary>
    /// 获取玩家属性加成
    /// </summary>
    public void getProperty() {
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<PropertyData>>("InterfaceQpApi/battery/property.aspx",
            delegate (HttpConvert r) {
                // Rebuilt on each response by grouping entries by their battery id (Bid).
                propertyMap.Clear();
                List<PropertyData> pdata = (List<PropertyData>)r.data;
                for (int i = 0; i < pdata.Count; i++) {
                    if (!propertyMap.ContainsKey(pdata[i].Bid)) {
                        propertyMap.Add(pdata[i].Bid, new List<PropertyData>());
                    }
                    propertyMap[pdata[i].Bid].Add(pdata[i]);
                }
                //如果玩家炮台不够7，需要补充
                for (int i = 1; i <= 7; i++) {
                    if (propertyMap.ContainsKey(i)) continue;
                    propertyMap.Add(i, new List<PropertyData>());
                    for (int j = 0; j < 4; j++) {
                        propertyMap[i].Add(new PropertyData());
                    }
                }
                // Sorts the list under each key from 1 to Count by ascending Type.
                for (int i = 1; i <= propertyMap.Count; i++) {
                    List<PropertyData> propertDatas = propertyMap[i];
                    propertDatas.Sort((a, b) => a.Type - b.Type);
                }
            }
            );
    }

    #endregion

    private void binding() {
        // Opens the bind panel only while no phone is bound.
        if (!syncPhone)
            UIManager.Instance.ShowUIForms("BindingPhonePanel");
    }

    private void toLogin() {
        UIManager.Instance.ShowUIForms("MainLogin");
    }

    private void shareGame() {
        // Acts only while haveAwean is set; a success clears it, greys the button and reloads the
        // profile.
        if (haveAwean) {
            Singleton<HttpHelper>.Instance.requestUIDTime<UserGetBenefitsData>("InterfaceQpApi/User/UserGetBenefits.aspx", delegate (HttpConvert result) {
                TipsBox.Instance.ShowTipsBox(result.msg);
                if (result.code == 0) {
                    haveAwean = false;
                    impalement.grayed = true;
                    refresh();
                }
            }, MainUI.LoginMsg.dwUserID.ToString());
        }
    }

    /// <summary>
    /// 截取屏幕并分享到指定平台
    /// </summary>
    IEnumerator shareToFriends(PlatformType type) {
        // Waits for the end of the frame so that ReadPixels captures the fully rendered screen.
        yield return new WaitForEndOfFrame();
        Rect size = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D screenshot = null;
        if (screenshot == null) {
            screenshot = new Texture2D((int)size.width, (int)size.height, TextureFormat.RGB24, false);
        }
        screenshot.ReadPixels(size, 0, 0);
        screenshot.Apply();
        byte[] data = screenshot.EncodeToPNG();
        
        // The full-screen RGB24 capture is written as PNG to Screenshot.png under
        // persistentDataPath before the share component is invoked.
        File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", data);
        Camera.main.GetComponent<CallSkd>().Share(type);

    }

    #region 分享奖励
    public void afterShare() {
        // Relies on playerData from changeIcon; claims the reward only while HasShared is "N".
        if (playerData.HasShared == "N") {
            Singleton<HttpHelper>.Instance.requestUIDTime<string>("InterfaceQpApi/User/UserWeChatShareReward.aspx", delegate (HttpConvert result) {
                if (result.code == 0) {
                    Gift gift = new Gift();
                    gift.GiftID = 9;
                    // On success, the reward panel shows ShareReward as the gift amount.
                    gift.GiftNOD = playerData.ShareReward;
                    UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gift);
                } else {
                    TipsBox.Instance.ShowTipsBox(result.msg);
                }
            }, MainUI.LoginMsg.dwUserID.ToString());
        }
    }
    #endregion

    #region 头像设置
    private void LoadPhoto() {
        // Two-button prompt built from string-table entries 19-22; the first action opens the
        // camera and the second the photo gallery, both through the AndroidPhoto component.
        TipsBox.Instance.ShowTwoBtnTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(19).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(20).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(21).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(22).msg, () => {
            ChannelAbstractFactory.GetHlwMainGo().GetComponent<AndroidPhoto>().OpenCamera();
        }, () => {
            ChannelAbstractFactory.GetHlwMainGo().GetComponent<AndroidPhoto>().OpenPhoto();
        }, null);
    }

    public void afterPhoto(string name, Texture2D icon) {
        // Sends the custom-face request for the logged-in user and keeps the chosen name and
        // texture on the form.
        MDM_GP_USER__SUB_GP_CUSTOMFACE_REQUEST request = new MDM_GP_USER__SUB_GP_CUSTOMFACE_REQUEST() { UserID = MainUI.LoginMsg.dwUserID };
        PlazaNetwork.SendNetWorkMessage(request);
        this.icon = icon;
        this.name = name;
    }

    public static byte[] ReadPNG(string filePath) {
        // Opens read-only and reads the whole file length into one buffer, so the size must fit in
        // an int.
        FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        //读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        return bytes;
    } 
    #endregion

    protected override void OnClose() {
        UIManager.Instance.RemoveUIForm("RoleMessage");
    }

    private void close() {
        // Clears the per-battery caches so the next opening fetches them again; batteryCache and
        // propertyMap are replaced on the next refresh instead.
        lxList.Clear();
        fabaoList.Clear();
        BatteryDlwMap.Clear();
        lxDetailsMap.Clear();
        talisMap.Clear();
        UIManager.Instance.CloseOrReturnUIForms("RoleMessage");
    }

    private void ShowEquip(int i) {
        // Checks that index i still lies within the current battery's cached list before showing
        // the tip.
        if (fabaoList.ContainsKey(currenetBattery.id) && fabaoList[currenetBattery.id] != null && i < fabaoList[currenetBattery.id].Count) {
            UIManager.Instance.ShowUIForms("EquipmentTips");
            EquipmentTips.Instance.SetData(fabaoList[currenetBattery.id][i], false);
        }
    }

    private void Show(int i) {
        // Passes the cached mirror detail (possibly null) and the PropID of entry i.
        if (lxList.ContainsKey(currenetBattery.id) && i < lxList[currenetBattery.id].List.Count)
            UIManager.Instance.ShowUIForms("LHTips", lxDetailsMap[currenetBattery.id], lxList[currenetBattery.id].List[i].PropID);
    }
    /// <summary>
    /// 灵犀镜详情
    /// </summary>
    /// <param name="RID"></param>
    public void GetEquipDetail(int RID) {
        // Detail is cached per battery, not per RID, and a failed request caches null, so each
        // battery is requested at most once until close.
        if (!lxDetailsMap.ContainsKey(currenetBattery.id)) {
            Singleton<HttpHelper>.Instance.requestGetEquipDatail<EquipDetailsData>("InterfaceQpApi/battery/FairyInfo.aspx", delegate
            (HttpConvert result) {
                if (result.code == 0) {
                    lxDetailsMap.Add(currenetBattery.id, (EquipDetailsData)result.data);
                } else
                    lxDetailsMap.Add(currenetBattery.id, null);
            }, true, new string[] { MainUI.LoginMsg.dwUserID.ToString(), RID.ToString() });
        }
    }

    private void onScorll() {
        // Scales each child by its distance from the viewport centre: 1.24 when centred, 1.12 at
        // half a width away, and 1 beyond one width.
        float listMidPos = batteryList.scrollPane.posX + batteryList.viewWidth / 2;        
        int childCount = batteryList.numChildren;
        for (int i = 0; i < childCount; i++) {
            GObject go = batteryList.GetChildAt(i);
            float delta = Mathf.Abs(listMidPos - go.x - go.width / 2);
            if (delta > go.width) {
                go.SetScale(1, 1);
                continue;
            }
            float sccale = 1 + (1 - delta / go.width) * 0.24f;
            go.SetScale(sccale, sccale);
        }
        // The item after the first visible one counts as centred, wrapped by numItems for the
        // loop, e.g. first 6 of 7 gives 0; a change updates currenetBattery and redraws.
        if (lastCannonIndex != (batteryList.GetFirstChildInView() + 1) % batteryList.numItems) {
            lastCannonIndex = (batteryList.GetFirstChildInView() + 1) % batteryList.numItems;
            currenetBattery = batteryCache[lastCannonIndex];
            SyncBattery();
        }
    }

    private void ShowTalis(int i) {
        // Opens the talisman tip only once this battery's talisman data is cached.
        if (talisMap.ContainsKey(currenetBattery.id)) {
            UIManager.Instance.ShowUIForms("TalismanTips", currenetBattery.id, talisMap[currenetBattery.id]);
        }
    }
}
