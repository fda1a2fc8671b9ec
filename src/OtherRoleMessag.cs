/*
 * Shows a popup profile of another player, chosen by the id given to SetData. It fills header
 * details, a looping carousel of that player's unlocked cannons, and the stats, equipment, talents
 * and talisman of the selected cannon. Opening resets to the first page, loads the property table
 * and starts a chain of requests: user info, then the cannon list, then the equipment map, each
 * started from the previous response. Scrolling rescales carousel cells, and when the selected
 * page changes it moves nowBattery and redraws through DrawAllData. Per-cannon responses are
 * cached by cannon id so revisits draw from memory, and close clears those caches.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class OtherRoleMessag : BaseUIForm
{
    GComponent icon;
    GLoader VipProgressIcon;
    GTextField nickName;
    GTextField rate;
    GButton btnClose;
    GObject guildInfo;
    GObject noGuild;
    GLoader clubIcon;
    GTextField clubNameTxt;
    GLoader headIcon;
    List<GTextField> propertyValue;
    GTextField zhanli;
    GList list;
    GTextField level;
    GTextField heroName;
    GTextField fightValue;
    GTextField ShanghTitle;
    List<EquipmentIcon> equipmentIcons;
    EquipmentIcon Lbook;
    EquipmentIcon fabao;
    /// <summary>
    /// Position, in the cached equipped list, of the entry whose RID matches the one in use.
    /// GetEquipInfo sets it, and getTalismanIcon also passes it as the talisman slot's index.
    /// </summary>
    Int32 guildIndex;
    PlayerData data;

    private static OtherRoleMessag instance;

    public static OtherRoleMessag Instance
    {
        // Creates the single form lazily and marks it Popup the first time. Later calls return the
        // same object, so its caches survive between openings until close clears them.
        get
        {
            if (instance == null)
            {
                instance = new OtherRoleMessag();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    /// <summary>
    /// Id of the player being shown; most requests below send it as the user parameter.
    /// </summary>
    Int32 pID;

    Dictionary<Int32, TalismanData> Talismandic = new Dictionary<Int32, TalismanData>();

    /// <summary>
    /// Keeps the first argument as pID. The unboxing cast needs a boxed Int32. With no arguments
    /// the previous pID stays.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            pID = (Int32)arvgs[0];
        }
    }

    /// <summary>
    /// Holds only unlocked cannons in server order. CurrentTalentPage indexes into it, and
    /// nowBattery is the entry at that index.
    /// </summary>
    List<BatteryData> userBattery;
    BatteryData nowBattery;
    int CurrentTalentPage = 0;

    protected override void OnInit()
    {
        base.OnInit();
        propertyValue = new List<GTextField>();
        equipmentIcons = new List<EquipmentIcon>();
        // Builds the view once. Every child below is looked up by name in this package component.
        contentPane = UIPackage.CreateObject("RolePackage", "RoleMessage_other").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent content = contentPane.GetChild("Content").asCom;
        icon = content.GetChild("icon").asCom;
        VipProgressIcon = content.GetChild("vipProgressIcon").asLoader;
        nickName = content.GetChild("nickName").asTextField;
        rate = content.GetChild("times_num").asTextField;

        guildInfo = content.GetChild("guildInfo");
        noGuild = content.GetChild("icon_no");
        clubIcon = content.GetChild("icon_club").asLoader;
        clubNameTxt = content.GetChild("name_guild").asTextField;

        headIcon = icon.GetChild("icon").asCom.GetChild("icon").asLoader;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        zhanli = content.GetChild("zhanli_num").asTextField;

        ShanghTitle = content.GetChild("wuligj_title").asTextField;
        // The 17 stat fields are added in a fixed order. DrawSum passes each position to
        // GetPropertySum and shows positions 4 and up as percentages, so reordering or inserting
        // here changes what each field shows.
        propertyValue.Add(content.GetChild("shengmin").asTextField);
        propertyValue.Add(content.GetChild("wuligj").asTextField);
        propertyValue.Add(content.GetChild("wulify").asTextField);
        propertyValue.Add(content.GetChild("fashugj").asTextField);
        propertyValue.Add(content.GetChild("fashufy").asTextField);
        propertyValue.Add(content.GetChild("ts_baoji").asTextField);
        propertyValue.Add(content.GetChild("ts_zhongji").asTextField);
        propertyValue.Add(content.GetChild("ts_bisha").asTextField);
        propertyValue.Add(content.GetChild("ts_huixin").asTextField);
        propertyValue.Add(content.GetChild("shengminjc").asTextField);
        propertyValue.Add(content.GetChild("jishulq").asTextField);
        propertyValue.Add(content.GetChild("wulijc").asTextField);
        propertyValue.Add(content.GetChild("wulijs").asTextField);
        propertyValue.Add(content.GetChild("fashujc").asTextField);
        propertyValue.Add(content.GetChild("fashujs").asTextField);
        propertyValue.Add(content.GetChild("baokanglv").asTextField);
        propertyValue.Add(content.GetChild("blood").asTextField);

        // DrawTalent fills these four slots by talent Type, and slots 2 and 3 both take Type 3
        // entries.
        equipmentIcons.Add((EquipmentIcon)content.GetChild("clothes"));
        equipmentIcons.Add((EquipmentIcon)content.GetChild("xianlian"));
        equipmentIcons.Add((EquipmentIcon)content.GetChild("jiezhi1"));
        equipmentIcons.Add((EquipmentIcon)content.GetChild("jiezhi2"));
        Lbook = (EquipmentIcon)content.GetChild("linhu");
        fabao = (EquipmentIcon)content.GetChild("fabao");
        list = content.GetChild("walist").asCom.GetChild("walist").asList;
        level = content.GetChild("level").asTextField;
        heroName = content.GetChild("name").asTextField;
        fightValue = content.GetChild("wazhanli_num").asTextField;
        // The list is virtual and looping, so cells are recycled and CellScroll renders by item
        // index. The scroll handler drives both cell scaling and page changes.
        list.SetVirtualAndLoop();
        list.itemRenderer = CellScroll;

        list.scrollPane.onScroll.Add(scroll);
        content.GetChild("kefu").onClick.Set(SendPersonlApply);
    }
    /// <summary>
    /// PropertyDatas holds property rows per cannon id. The next four dictionaries are per-cannon
    /// caches. A null value in LHTipsDatas or EquipDetailData records a failed or empty fetch, so
    /// DrawAllData does not request it again.
    /// </summary>
    Dictionary<Int32, List<PropertyData>> PropertyDatas = new Dictionary<int, List<PropertyData>>();
    Dictionary<Int32, Int32> BidxEPID = new Dictionary<int, int>();
    Dictionary<Int32, EquipListData> LHTipsDatas = new Dictionary<Int32, EquipListData>();
    Dictionary<Int32, List<EquipmentInfo>> TalentDatas = new Dictionary<Int32, List<EquipmentInfo>>();
    Dictionary<Int32, EquipDetailsData> EquipDetailData = new Dictionary<int, EquipDetailsData>();

    protected override void OnOpen()
    {
        base.OnOpen();
        // Both requests start without waiting for each other. DrawSum reads whatever PropertyDatas
        // holds when it runs.
        CurrentTalentPage = 0;
        getProperty();
        refresh();
    }

    void RequestTalentList()
    {
        // Fetches talents for nowBattery of player pID. EquipmentTalentDataResponse caches them
        // and redraws the slots.
        Singleton<HttpHelper>.Instance.requestGetUseEquipmentList<List<EquipmentInfo>>("InterfaceQpApi/Equipment/FortEquipment.aspx", EquipmentTalentDataResponse, pID.ToString(), nowBattery.id.ToString());
    }

    void CellScroll(int index, GObject obj)
    {
        // When BidxEPID has equipment for this cannon, the model gets a one-entry list with that
        // equipment id; otherwise it gets null and loads with none.
        ModelView item = (ModelView)obj;
        List<EquipmentInfo> boss;
        if (BidxEPID.ContainsKey(userBattery[index].id))
        {
            EquipmentInfo rewarditem = new EquipmentInfo();
            rewarditem.EquipmentId = BidxEPID[userBattery[index].id];
            boss = new List<EquipmentInfo>();
            boss.Add(rewarditem);
        }
        else
        {
            boss = null;
        }
        item.LoadModel(userBattery[index].id, userBattery[index], boss, new Vector3(0, -2f, 12), new Vector3(10, 180, 1), false); ;
    }

    public void getProperty()
    {
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<PropertyData>>("InterfaceQpApi/battery/property.aspx",
        (a) =>
        {
            // Cleared before regrouping so that reopening the form does not append rows twice.
            // Rows are grouped into one list per Bid.
            PropertyDatas.Clear();
            List<PropertyData> d = (List<PropertyData>)a.data;
            for (int i = 0; i < d.Count; i++)
            {
                if (!PropertyDatas.ContainsKey(d[i].Bid))
                {
                    PropertyDatas.Add(d[i].Bid, new List<PropertyData>());
                }
                PropertyDatas[d[i].Bid].Add(d[i]);
            }

            // Pads the table up to key 7 with four empty entries each, so later lookups by cannon
            // id 1..7 find a list. Keys the response already holds are kept as they are.
            for (int i = 1; i <= 7; i++)
            {
                if (PropertyDatas.ContainsKey(i))
                {
                    continue;
                }
                PropertyDatas.Add(i, new List<PropertyData>());
                for (int j = 0; j < 4; j++)
                {
                    PropertyDatas[i].Add(new PropertyData());
                }
            }

            foreach (List<PropertyData> entries in PropertyDatas.Values)
            {
                // Type-difference comparator sorts each list ascending, e.g. Types 3, 1, 2 become
                // 1, 2, 3.
                entries.Sort((PropertyData x, PropertyData y) => { return x.Type - y.Type; });
            }
        });
    }

    public void refresh()
    {
        Singleton<HttpHelper>.Instance.requestUIDTimeAsync<PlayerData>("InterfaceQpApi/User/UserGetUserInfo.aspx",
        (a) =>
        {
            // Header fields are filled first. The cannon list request is then started from inside
            // this callback, so it always follows user info.
            headIcon.url = "ui://HuluUi/head_icon";
            data = (PlayerData)a.data;
            nickName.text = data.NickName;

            // A zero ratio shows string 120; otherwise string 244 is formatted with the ratio.
            if (data.Ratio != 0)
            {
                Int32 rates = data.Ratio;
                rate.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(244).msg, rates);
            }
            else
            {
                rate.text = LoadTables.GetInstance().GetValue<Game_StringTable>(120).msg;
            }

            VipProgressIcon.url = string.Format("ui://HuluUi/head_vip{0}", data.VIPLevel);
            // The logo number follows a literal 0, e.g. ClubLogo 3 gives club_icon03.
            clubIcon.url = string.Format("ui://HuluUi/club_icon0{0}", data.ClubLogo);
            clubNameTxt.text = data.ClubName;
            // Exactly one of the guild info and the no-guild marker is visible.
            guildInfo.visible = data.ClubID != 0;
            noGuild.visible = data.ClubID == 0;

            Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx",
        (b) =>
        {

            if (b.code == 0)
            {
                userBattery = (List<BatteryData>)b.data;
                // Removing locked cannons keeps userBattery, list item indexes and
                // CurrentTalentPage aligned.
                userBattery.RemoveAll((BatteryData c) => { return c.lockflag != 1; });
                nowBattery = userBattery[CurrentTalentPage];

                Singleton<HttpHelper>.Instance.requestUIDTimeAsync<List<FortEquipmentId>>("InterfaceQpApi/Equipment/AllFortEquipment.aspx",
                (c) =>
                {
                    if (c.code == 0)
                    {
                        // Cleared first so that a later refresh can add the same battery ids
                        // again.
                        BidxEPID.Clear();
                        if (c.data != null)
                        {
                            List<FortEquipmentId> d = (List<FortEquipmentId>)c.data;
                            for (int j = 0; j < d.Count; j++)
                            {
                                BidxEPID.Add(d[j].BatteryID, d[j].EPID);
                            }
                        }
                        // Re-renders visible cells so their models pick up the equipment just
                        // mapped.
                        list.RefreshVirtualList();
                    }
                }, pID.ToString());
                // numItems is set before scroll() so its modulo and GetFirstChildInView see the
                // new count.
                list.numItems = userBattery.Count;
                Int32 pageBeforeScroll = CurrentTalentPage;
                scroll();
                // DrawAllData runs here only when scroll() did not already change the page and
                // draw it, so the view is drawn once.
                if (CurrentTalentPage == pageBeforeScroll)
                {
                    DrawAllData();
                }
                // The top power label sums TotalCE over all unlocked cannons, e.g. 1200 and 800
                // give 2000.
                Int32 TEPwrSum = 0;
                for (int i = 0; i < userBattery.Count; i++)
                {
                    TEPwrSum += userBattery[i].TotalCE();
                }
                zhanli.text = TEPwrSum.ToString();
            }
            list.ScrollToView(list.numItems - 1);
        }, pID.ToString());
        }, pID.ToString());

    }

    void SendPersonlApply()
    {
        // Sends a friend request from the logged-in user to pID and shows the server's message
        // whatever the outcome.
        Singleton<HttpHelper>.Instance.requestSendFriendApplication<String>("InterfaceQpApi/Friend/SetFriendApplication.aspx",
            (httpClient) =>
            {
                TipsBox.Instance.ShowTipsBox(httpClient.msg);
            }, MainUI.LoginMsg.dwUserID.ToString(), pID.ToString());
    }

    void DrawAllData()
    {
        // Redraws the panel for nowBattery and is called whenever the page changes.
        CannonTable changeIcon = LoadTables.GetInstance().GetValue<CannonTable>(nowBattery.id);

        fightValue.text = nowBattery.TotalCE().ToString();
        // Ten levels form one rank, and stage is the level within it. Level 25 gives rank 3, stage
        // 5. Level 30 gives rank 3, stage 10. Level 0 gives rank 0, stage 0.
        Int32 rank = nowBattery.level % 10 == 0?nowBattery.level/10 : nowBattery.level / 10 + 1;
        Int32 stage = rank == 0 ? 0 : (nowBattery.level % 10 == 0 ? 10 : nowBattery.level % 10);
        // Rank and stage both zero show string 315. Otherwise string 219 is filled with the stage
        // numeral and coloured by rank.
        level.text = (rank == 0 && stage == 0) ? LoadTables.GetInstance().GetValue<Game_StringTable>(315).msg : UIUtility.Instance.GetQualityCannonName(rank, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(stage)), false);
        heroName.text = UIUtility.Instance.GetQualityCannonName(rank, changeIcon.cannonName, true);
        // Each of the three parts requests on a cannon's first visit and draws from its cache
        // afterwards. The request callbacks do the drawing once data arrives.
        if (!LHTipsDatas.ContainsKey(nowBattery.id))
        {
            GetUserEquipMent();
        }
        else
        {
            GetEquipInfo();
        }
        if (!TalentDatas.ContainsKey(nowBattery.id))
        {
            RequestTalentList();
        }
        else
        {
            DrawTalent();
        }
        if (!Talismandic.ContainsKey(nowBattery.id))
        {
            getTalisman();
        }
        else
        {
            getTalismanIcon();
        }
        DrawSum();
    }

    void getTalisman()
    {
        // Caches the talisman under nowBattery.id and draws its icon when the response arrives.
        Singleton<HttpHelper>.Instance.CommonRequest<TalismanData>("InterfaceQpApi/Magic/MagicDetail.aspx",
        (a) =>
        {
            Talismandic.Add(nowBattery.id, (TalismanData)a.data);
            getTalismanIcon();
        }, new List<String> { "userBatteryId" }, new List<object> { nowBattery.id });
    }

    void getTalismanIcon()
    {
        // AmuletID 0 marks no talisman, and the slot is cleared.
        if (Talismandic[nowBattery.id].AmuletID != 0)
        {
            fabao.SetData(guildIndex, Talismandic[nowBattery.id], (a) => { DrawTalisman(a); });
        }
        else
        {
            fabao.SetNull();
        }
    }

    void GetUserEquipMent()
    {
        // Caches the equipment list for the cannon, or null when the code is nonzero, and then
        // draws it through GetEquipInfo.
        Singleton<HttpHelper>.Instance.requestGetEquipList<EquipListData>("InterfaceQpApi/battery/FairyList.aspx",
            (dataresult) =>
            {
                if (dataresult.code == 0)
                {
                    LHTipsDatas.Add(nowBattery.id, (EquipListData)dataresult.data);
                }
                else
                {
                    LHTipsDatas.Add(nowBattery.id, null);
                }
                GetEquipInfo();
            }, pID.ToString(), nowBattery.id.ToString());
    }

    void GetEquipInfo()
    {
        // Draws the equipment slot from the cache. A null entry or a use of 0 leaves the slot
        // empty.
        if (LHTipsDatas[nowBattery.id] != null)
        {
            Int32 selected = LHTipsDatas[nowBattery.id].use;
            if (selected != 0)
            {
                GetEquipDetail(selected);
                // Finds the list entry whose RID equals the one in use. If none matches, Lbook
                // keeps its previous content.
                for (int i = 0; i < LHTipsDatas[nowBattery.id].List.Count; i++)
                {
                    if (LHTipsDatas[nowBattery.id].List[i].RID == LHTipsDatas[nowBattery.id].use)
                    {
                        guildIndex = i;
                        Lbook.SetData(guildIndex, LHTipsDatas[nowBattery.id].List[i], (z) => { DrawLH(z); });
                        break;
                    }
                }
            }
            else
            {
                Lbook.SetNull();
                // Records a null detail for this cannon so later lookups find an entry.
                if (!EquipDetailData.ContainsKey(nowBattery.id))
                {
                    EquipDetailData.Add(nowBattery.id, null);
                }
            }
        }
        else
        {
            Lbook.SetNull();
            if (!EquipDetailData.ContainsKey(nowBattery.id))
            {
                EquipDetailData.Add(nowBattery.id, null);
            }
        }
    }

    void DrawTalent()
    {
        // Places talents in slots by Type. The first Type 3 goes to slot 2 and the second to slot
        // 3. For example, types [1, 3, 3] fill slots 0, 2 and 3, and slot 1 is cleared below.
        Int32 type3 = 0;
        List<Int32> types = new List<Int32>();
        if (TalentDatas.ContainsKey(nowBattery.id) && TalentDatas[nowBattery.id] != null)
        {
            for (int i = 0; i < TalentDatas[nowBattery.id].Count; i++)
            {
                if (TalentDatas[nowBattery.id][i].Type == 3)
                {
                    if (type3 == 0)
                    {
                        types.Add(3);
                        // The index given to the icon is the talent's position in the cached list.
                        // DrawTalentInfo uses it to find the entry again.
                        equipmentIcons[2].SetData(i, TalentDatas[nowBattery.id][i], (a) => { DrawTalentInfo(a); });
                    }
                    else
                    {
                        types.Add(4);
                        equipmentIcons[3].SetData(i, TalentDatas[nowBattery.id][i], (a) => { DrawTalentInfo(a); });
                    }
                    type3++;
                }
                else
                {
                    types.Add(TalentDatas[nowBattery.id][i].Type);
                    // Any other type goes to slot Type - 1.
                    equipmentIcons[TalentDatas[nowBattery.id][i].Type - 1].SetData(i, TalentDatas[nowBattery.id][i], (a) => { DrawTalentInfo(a); });
                }
            }
            type3 = 0;
            // Slot j counts as filled when j + 1 was recorded. The second Type 3 is recorded as 4
            // so that slot 3 is not cleared.
            for (int j = 0; j < equipmentIcons.Count; j++)
            {
                if (!types.Contains(j + 1))
                {
                    equipmentIcons[j].SetNull();
                }
            }
        }
        else
        {
            // With no cached talents, all four slots are emptied.
            for (int i = 0; i < equipmentIcons.Count; i++)
            {
                equipmentIcons[i].SetNull();
            }
        }
    }

    private void DrawSum()
    {
        if (PropertyDatas.ContainsKey(nowBattery.id))
        {
            List<PropertyData> pdata = PropertyDatas[nowBattery.id];
            double power = 0;
            for (int i = 0; i < pdata.Count; i++)
            {
                // The title depends on whether the PA values of this cannon's rows sum to zero:
                // string 342 if so, else string 341.
                power += pdata[i].PA;
            }
            ShanghTitle.text = power == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(342).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(341).msg;
            for (int i = 0; i < propertyValue.Count; i++)
            {
                // Positions 0 to 3 show plain sums, and positions 4 to 16 show sums with a percent
                // sign.
                if (i > 3)
                {
                    propertyValue[i].text = UIUtility.Instance.GetPropertySum(i, PropertyDatas[nowBattery.id]) + "%";
                }
                else
                {
                    propertyValue[i].text = UIUtility.Instance.GetPropertySum(i, PropertyDatas[nowBattery.id]).ToString();
                }
            }
        }
        else
        {
            // With no rows for this cannon, every field shows zero in its own format.
            for (int i = 0; i < propertyValue.Count; i++)
            {
                if (i > 3)
                {
                    propertyValue[i].text = "0%";
                }
                else
                {
                    propertyValue[i].text = "0";
                }
            }
        }
    }

   public void GetEquipDetail(int EID)
    {
        // Requests detail for the equipped entry EID only when none is cached for the cannon,
        // storing null on a nonzero code.
        if (!EquipDetailData.ContainsKey(nowBattery.id))
        {
            Singleton<HttpHelper>.Instance.requestGetEquipDatail<EquipDetailsData>("InterfaceQpApi/battery/FairyInfo.aspx",
            (a) =>
            {
                if (a.code == 0)
                {
                    EquipDetailData.Add(nowBattery.id, (EquipDetailsData)a.data);
                }
                else
                {
                    EquipDetailData.Add(nowBattery.id, null);
                }
            }, true, pID.ToString(), EID.ToString());
        }
    }

    private void scroll()
    {

        // f is the viewport centre in list coordinates. A cell within one width of it grows up to
        // 1.24 at the exact centre. For example, width 200 and distance 50 give 1 + 0.75 × 0.24 =
        // 1.18. Farther cells reset to 1.
        float f = list.scrollPane.posX + list.viewWidth / 2;
        for (int i = 0, n = list.numChildren; i < n; i++)
        {
            GObject obj = list.GetChildAt(i);
            float dist = Mathf.Abs(f - obj.x - obj.width / 2);
            if (dist > obj.width)
            {
                obj.SetScale(1, 1);
                continue;
            }
            else
            {
                float ss = 1 + (1 - dist / obj.width) * 0.24f;
                obj.SetScale(ss, ss);
            }
        }
        // The page is the item after the first visible one, wrapped by the count. With 5 items and
        // item 4 first in view, the page is 0. The panel is redrawn only when this differs from
        // the current page.
        if (CurrentTalentPage != (list.GetFirstChildInView() + 1) % (list.numItems))
        {
            CurrentTalentPage = (list.GetFirstChildInView() + 1) % (list.numItems);
            nowBattery = userBattery[CurrentTalentPage];
            DrawAllData();
        }
    }

    private void EquipmentTalentDataResponse(HttpConvert httpConvert)
    {
        if (httpConvert.code == 0)
        {
            List<EquipmentInfo> equip = (List<EquipmentInfo>)httpConvert.data;
            // A nonzero code or an empty list caches nothing, yet the list and slots are still
            // redrawn below.
            if (equip != null && equip.Count > 0)
            {
                // Results are keyed by the FortId of the first entry rather than the current
                // cannon; an empty list is not cached.
                TalentDatas.Add(equip[0].FortId, equip);
            }
        }
        list.RefreshVirtualList();
        DrawTalent();
    }

    protected override void DoCloseAnimation()
    {
        // Removes the form from the manager by name in place of a close animation.
        UIManager.Instance.RemoveUIForm("OtherRoleMessag");
    }

    void close()
    {
        // Clears the per-cannon caches so the next opening, possibly for another player, fetches
        // fresh data. PropertyDatas is rebuilt by getProperty on each open.
        LHTipsDatas.Clear();
        TalentDatas.Clear();
        BidxEPID.Clear();
        EquipDetailData.Clear();
        Talismandic.Clear();
        UIManager.Instance.CloseOrReturnUIForms("OtherRoleMessag");
    }

    /// <summary>
    /// Opens the tips view for the clicked talent, using the list position the icon was given.
    /// </summary>
    private void DrawTalentInfo(Int32 index)
    {
        if (TalentDatas.ContainsKey(nowBattery.id) && TalentDatas[nowBattery.id] != null && index < TalentDatas[nowBattery.id].Count)
        {
            UIManager.Instance.ShowUIForms("EquipmentTips");
            EquipmentTips.Instance.SetData(TalentDatas[nowBattery.id][index], false);
        }
    }
    /// <summary>
    /// Opens the talisman tips with the cached talisman for the current cannon; the index argument
    /// is not used.
    /// </summary>
    void DrawTalisman(Int32 index)
    {
        if (Talismandic.ContainsKey(nowBattery.id))
        {
            UIManager.Instance.ShowUIForms("TalismanTips", nowBattery.id, Talismandic[nowBattery.id]);
        }
    }
    void DrawLH(Int32 index)
    {
        // Opens the equipment tips with the cached detail, which may be null, and the PropID of
        // the clicked entry.
        if (LHTipsDatas.ContainsKey(nowBattery.id) && index < LHTipsDatas[nowBattery.id].List.Count)
        {
            UIManager.Instance.ShowUIForms("LHTips", EquipDetailData[nowBattery.id], LHTipsDatas[nowBattery.id].List[index].PropID);
        }
    }
}
