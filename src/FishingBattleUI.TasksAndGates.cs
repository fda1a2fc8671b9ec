/*
 * Drives the task, reward and gate (level) parts of the fishing battle screen. A server task
 * message starts a one-second FairyGUI timer (TimeUp_Task). The timer counts taskSecondsLeft down
 * and updates the timer texts. In gate modes it also calls GateTimerTick or GateTimerTick_guild,
 * which roll spawn ticks from timer-axis tables into timerAxisSpawnTimes and, when a tick matches,
 * build fish or crowd trace messages and queue them on Network.fishProtoQueue. Trace notifications
 * show an incoming-fish banner gated by canShowIncomingFish, task completion shows reward popups
 * and credits props or gold, and abort or gate-result handlers close the form and tear down the
 * fish network.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 捕鱼界面
/// </summary>
public partial class FishingBattleUI : BaseUIForm
{
    public static bool TestUseFGui = true;

    /// <summary>
    /// 图片锚点
    /// </summary>
    public static Vector2 ImagePivot = new Vector2(0.5f, 0f);

    public static string HLWDefaultImageShader = "UI/Default No-Alpha";
    public static Vector3 ImagePosition = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Local position and scale for a model root; being static, these values are shared by every
    /// FishingBattleUI instance.
    /// </summary>
    public static Vector3 ModelRootLocalPostion = new Vector3(0, -1.66f, 14f);
    public static Vector3 ModelRootLocalScale = Vector3.one;
    /// <summary>
    /// Starting rotations built from Euler angles about the X axis only: -45 degrees for one and 80
    /// degrees for the other.
    /// </summary>
    public static Quaternion Init3DHlwQuat = Quaternion.Euler(new Vector3(-45, 0, 0));
    public static Quaternion Init3DLinghuQuat = Quaternion.Euler(new Vector3(80, 0, 0));
    /// <summary>
    /// Static and created once, so the same two lists are shared by every FishingBattleUI instance.
    /// </summary>
    public static List<int> gatePropIDs = new List<int>();
    public static List<int> gateWaIDs = new List<int>();

    #region 2.4.功能分析

    #region 2.4.1.血量更新
    /// <summary>
    /// Static parent component, created once when the class is first used and shared by every
    /// instance.
    /// </summary>
    public static GComponent layerBloodParent = new GComponent();
    public static Vector3 HIDE_POS = new Vector3(-1000, -1000, 1000);
    #endregion

    /// <summary>闯关模式-击杀怪物数</summary>
    public static int gateFishKilled = 0;

    #endregion

    #region 2.3.主要逻辑

    #region 2.3.7.玩家交互

    #region 2.3.7.0.任务奖励

    /// <summary>
    /// Applies a reward's effect on local state. FinishTask calls it once per reward, right after
    /// FireFish_Tempo has shown that reward. Prop IDs other than the two handled below have no
    /// effect here.
    /// </summary>
    void AnimExitFishing(uint propID, uint propCount)
    {
        // Prop 20004 adds propCount to the value held in taskPropCount before it is passed on.
        // Prop 1 in GOLD mode is added directly to the local player's score, and the score display
        // is refreshed.
        if (propID == 20004)
        {
            AddPropToBar(taskPropIndex, (int)propID, (int)(taskPropCount + propCount), true);
        }
        else if (propID == 1 && FishingUtility.GetGameGenre() == GameGenre.GOLD)
        {
            // Index 0 of the local chair's cannon props identifies the user whose score is
            // changed. The score is looked up again for the refresh, so the display reads the
            // value just incremented.
            CannonProp cannonProp = FishingUtility.GetCannonProps(BulletCount.MyUniqueChairID)[0];
            FishingUtility.GetUserComeOrMatch(cannonProp.userID).userCome.UserInfoHead.UserScoreInfo.Score += propCount;
            RefreshGoldInfo(BulletCount.MyUniqueChairID, FishingUtility.GetUserComeOrMatch(cannonProp.userID).userCome.UserInfoHead.UserScoreInfo.Score);
        }
    }

    /// <summary>
    /// Shows one reward popup. A pooled act_prize_fish component is placed at position in
    /// CurViewport2 and filled from the PropTable row for itemID. Its transition t0 is then played,
    /// and on completion the pzlz object goes back to POOLING and the popup is disposed. Nothing is
    /// shown before isUIInit is set.
    /// </summary>
    void FireFish_Tempo(uint itemID, uint itemCount, Vector2 position, ushort chairID, uint cannonID)
    {
        Debug.Log("ShowPrize itemID: " + itemID + " ,itemCount: " + itemCount);
        if (!isUIInit)
            return;
        GComponent com = GComPoolingSystem.Spawn("GameuiPackage", "act_prize_fish", CurViewport2);
        GComponent prize = com.GetChild("prize").asCom;
        PropTable propTable = LoadTables.GetInstance().GetValue<PropTable>((int)itemID);
        com.position = position;
        com.GetTransition("t0").Play(new PlayCompleteCallback(delegate
        {
            //飞行动画结束
            GameObject gameObject = GameObject.Find("pzlz");
            POOLING.ReleaseItem(gameObject);
            com.Dispose();
        }));
        prize.GetChild("prize_icon").asLoader.url = string.Format("ui://HuluUi/{0}", propTable.Pic);
        prize.GetChild("name").asTextField.text = propTable.PropName;
        prize.GetChild("count").asTextField.text = itemCount.ToString();
        if (propTable.Quality == 0)
        {
            prize.GetChild("box").asLoader.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            prize.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", propTable.Quality);
        }
    }

    #endregion

    #region 2.3.7.1.其他玩家的点击反馈

    /// <summary>
    /// Handles the match-abort result. It hides every cannon together with its muzzle, its plus and
    /// minus buttons and the capacity bars, and stops the tweens and gold effects. It closes the
    /// form when the current mode calls for it and disables bullet firing on each cannon. Finally
    /// it stops the task timer and drops the fish network.
    /// </summary>
    void AbortFishHandler(MDM_GP_MATCH_SUB_GP_MATCH_ABORT_RESULT a)
    {
        // Both loops rely on paoComponent, paoKouComponents and fishCannons having at least
        // fishCannons.Length entries.
        for (int i = 0; i < fishCannons.Length; i++)
        {
            Debug.Log("set cannon false - AbortFishHandler " + i);

            GComponent cannon = paoComponent[i];
            bool b = false;
            paoKouComponents[i].visible = b;
            cannon.visible = b;

            GObject recgObj = fishCannons[i].jia;
            b = false;
            fishCannons[i].jian.visible = b;
            recgObj.visible = b;

            m_bulletCapacity.visible = false;
            m_skillCapacity.visible = false;
        }
        // isExitingRoom is set before the form closes and the network is torn down.
        isExitingRoom = true;
        ResetTweeners();
        ResetTweeners2();
        RemoveMmmComponents();
        // GOLD with YDYJ always closes the form, while GOLD with HDCY, LYDB or YMBZ closes it only
        // when BattleSettlement.isMustExit is false. QUICKMATCH always closes it, and GATE only
        // for QCSF. In every other case the form stays open, but the network is still torn down
        // below.
        if (FishingUtility.GetGameGenre() == GameGenre.GOLD)
        {
            if (goldSubType == GoldSubType.YDYJ)
            {
                UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
            }
            else if (goldSubType == GoldSubType.HDCY || goldSubType == GoldSubType.LYDB)
            {
                if (!BattleSettlement.isMustExit)
                {
                    UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
                }
            }
            else if (goldSubType == GoldSubType.YMBZ)
            {
                if (!BattleSettlement.isMustExit)
                {
                    UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
                }
            }
        }
        else if (FishingUtility.GetGameGenre() == GameGenre.QUICKMATCH)
        {
            UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
        }
        else if (FishingUtility.GetGameGenre() == GameGenre.GATE)
        {
            if (gateSubType == GateSubType.QCSF)
            {
                UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
            }
        }
        // FiredBullets is looked up on the GameObject behind each cannon's hulu display object. It
        // is disabled rather than removed, and cannons without it are skipped.
        for (int i = 0; i < fishCannons.Length; i++)
        {
            FishCannon fishCannon = fishCannons[i];
            GameObject cannonGo = fishCannon.hulu.displayObject.cachedTransform.transform.gameObject;
            if (cannonGo.GetComponent<FiredBullets>() != null)
            {
                cannonGo.GetComponent<FiredBullets>().enabled = false;
            }
        }

        // The task timer stops first, then the connection is closed before the static reference is
        // nulled, and FishingUtility state is cleared last. Anything reading Network.FishNetwork
        // after this gets null.
        StopTimer();
        Network.FishNetwork.Close();
        Network.FishNetwork = null;
        FishingUtility.ClearFishing();
    }

    /// <summary>
    /// Kills every platform tween and then empties the dictionary, so no killed tweener is left in
    /// the lookup.
    /// </summary>
    void ResetTweeners()
    {
        foreach (var tween in PaotaiTweenerLookupDictionary)
        {
            tween.Value.Kill();
        }
        PaotaiTweenerLookupDictionary.Clear();
    }
    /// <summary>
    /// Same as ResetTweeners, applied to JiaodianTweenerLookupDictionary.
    /// </summary>
    void ResetTweeners2()
    {
        foreach (var tween in JiaodianTweenerLookupDictionary)
        {
            tween.Value.Kill();
        }
        JiaodianTweenerLookupDictionary.Clear();
    }
    /// <summary>
    /// Removes each tracked component from contentPane with dispose set to true, then clears the
    /// list so that no component is removed twice.
    /// </summary>
    void RemoveMmmComponents()
    {
        foreach (var com in goldTweenLookupList)
        {
            contentPane.RemoveChild(com, true);
        }
        goldTweenLookupList.Clear();
    }

    #endregion

    #region 2.3.7.1.鱼潮来袭

    /// <summary>
    /// A single-fish trace notification only triggers the incoming-fish banner for its fish kind
    /// here.
    /// </summary>
    void FireFish_Trace(MDM_GF_GAME_SUB_S_FISH_TRACE_NTF data)
    {
        ShowIncomingFish((int)data.fish_kind_id);
    }

    /// <summary>
    /// Calls ShowIncomingFish for each fish kind of the crowd, in table order. The gate closes at
    /// the first kind that has an EnterEffect, so later kinds return at once, even for their
    /// EnterBGM. Kinds before that one can still start their BGM.
    /// </summary>
    void FireFish_CrowdTrace(MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF data)
    {
        CrowdInfoTable fcit = LoadTables.GetInstance().GetValue<CrowdInfoTable>((int)data.fishCrowdID);
        for (int i = 0; i < fcit.fishKindIDs.Count; i++)
        {
            ShowIncomingFish((int)fcit.fishKindIDs[i]);
        }
    }

    void ShowIncomingFish(int fishKindID)
    {
        // canShowIncomingFish works as a gate, so only one incoming-fish banner shows at a time. It
        // is cleared when a banner starts and set again when redbox's transition finishes.
        if (!canShowIncomingFish)
            return;
        // pos is taken from the boss_coming object, so the banner appears wherever that object
        // sits.
        FishTable fishTable = LoadTables.GetInstance().GetValue<FishTable>(fishKindID);
        var pos = boss_coming.position;
        //鱼出现特效
        if (fishTable.EnterEffect != null)
        {
            canShowIncomingFish = false;
            GComponent com = GComPoolingSystem.Spawn("GameuiPackage", fishTable.EnterEffect, CurViewport3);
            com.position = pos;
            GComponent content = com.GetChild("content").asCom;
            GObject withoutPlaceholder = content.GetChild("without");
            GList lieb = content.GetChild("drop_goods").asList;
            // The drop list is not filled in GATE, QUICKMATCH or DAILYMATCH modes, nor when the
            // fish's rewardType is not 1 or its rewardID is 0. In those cases the placeholder is
            // shown and the list is emptied instead.
            if (FishingUtility.GetGameGenre() == GameGenre.GATE || FishingUtility.GetGameGenre() == GameGenre.QUICKMATCH || FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH || fishTable.rewardType != 1 || fishTable.rewardID == 0)
            {
                withoutPlaceholder.visible = true;
                lieb.numItems = 0;
            }

            else
            {
                withoutPlaceholder.visible = false;
                List<int> dropPropKindIDs = new List<int>();
                Dictionary<int, object> dropRewards = LoadTables.GetInstance().GetDict<FishDropRewardTable>();
                // Scans every FishDropRewardTable row and keeps each propKindID once, when the row
                // belongs to this fish's rewardID and has a positive count. For example, rows with
                // kinds 3, 5, 3 give 3, 5, which becomes 5, 3 after the descending sort.
                foreach (KeyValuePair<int, object> pair in dropRewards)
                {
                    FishDropRewardTable dropReward = (FishDropRewardTable)pair.Value;
                    if (dropReward.fishDropRewardID == fishTable.rewardID && dropReward.count > 0 && !dropPropKindIDs.Contains(dropReward.propKindID))
                    {
                        dropPropKindIDs.Add(dropReward.propKindID);
                    }
                }
                dropPropKindIDs.Sort(delegate (int a, int b)
                {
                    return b.CompareTo(a);//从大到小排序
                });
                // The renderer captures dropPropKindIDs. FairyGUI calls it for each index once
                // numItems is set, which is why itemRenderer is assigned before numItems.
                var listitemRender = new ListItemRenderer(delegate (int index, GObject obj)
                {
                    GComponent prize = obj.asCom.GetChild("prize").asCom;
                    PropTable propTable = LoadTables.GetInstance().GetValue<PropTable>(dropPropKindIDs[index]);
                    prize.GetChild("prize_icon").asLoader.url = "ui://HuluUi/" + propTable.Pic;
                    if (propTable.Quality == 0)
                    {
                        prize.GetChild("box").asLoader.url = "ui://BagPackage/bb_gezi2";
                    }
                    else
                    {
                        prize.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", propTable.Quality);
                    }
                    prize.GetChild("count").asTextField.text = "x" + LoadTables.GetInstance().GetValue<FishDropRewardTable>(dropPropKindIDs[index]).count;
                    prize.GetChild("name").asTextField.text = propTable.PropName;
                });
                lieb.itemRenderer = listitemRender;
                lieb.numItems = dropPropKindIDs.Count;
            }

            // The banner plays t0 once with no delay. On completion the fish_tip audio is paused
            // and the fish's music plays: EnterEffectMusic when MusicIDList is empty, otherwise
            // the first two comma-separated IDs.
            com.GetTransition("t0").Play(1, 0, new PlayCompleteCallback(delegate
            {
                AudioManager.Instance.PauseEffectAudio("fish_tip");
                Debug.Log("VIP:等级贺礼哈哈哈" + fishTable.MusicIDList);
                if (string.IsNullOrEmpty(fishTable.MusicIDList))
                {
                    AudioManager.Instance.PlayEffect(fishTable.EnterEffectMusic, false);
                }
                else
                {
                    string[] musicIDs = fishTable.MusicIDList.Split(',');
                    AudioManager.Instance.PlayEffect(musicIDs[0], false);
                    AudioManager.Instance.PlayEffect(musicIDs[1], false);
                }
                com.Dispose();
                redbox.visible = false;
            }));
            // The entry music and the red box start together with the banner. The red box plays t0
            // twice, and only its completion reopens canShowIncomingFish.
            AudioManager.Instance.PlayEffect(fishTable.EnterEffectMusic, false);
            redbox.visible = true;
            redbox.GetTransition("t0").Play(2, 0, new PlayCompleteCallback(delegate
            {
                canShowIncomingFish = true;
                com.Dispose();
            }));
        }
        //鱼播放音乐
        if (fishTable.EnterBGM != null)
        {
            AudioManager.Instance.Play(fishTable.EnterBGM, false);
        }
    }

    #endregion

    #region 2.3.7.2.信件

    /// <summary>
    /// 接收到新的任务，界面显示任务描述
    /// </summary>
    /// <param name="a"></param>
    void FireNewTask_ClassicalTask(CMD_S_GameTaskStart a)
    {
        // The task data is kept in gameTaskStart. OnReceiveTaskStatus uses it to show progress
        // against task_count, and OnReceiveTaskFinish uses it to match task_id.
        Debug.Log("<color=#FFFF00>任务开始 fish_kind_id: </color>" + a.fish_kind_id);
        rw.visible = true;
        ct.SetData(a);
        gameTaskStart = a;
        StartTaskTime(a.task_time);
    }
    /// <summary>
    /// 开始倒计时
    /// </summary>
    /// <param name="time">秒为单位</param>
    void StartTaskTime(int time)
    {
        // Timers.inst.Add with interval 1 and repeat 0 calls TimeUp_Task every second until the
        // callback is removed, either by TimeUp_Task at zero or by StopTimer. In a mode that
        // decrements, time = 3 shows 3, 2 and 1, and the fourth tick removes the timer.
        taskSecondsLeft = time;
        Timers.inst.Add(1, 0, TimeUp_Task);
    }
    /// <summary>
    /// 减一秒， 界面刷新txt
    /// </summary>
    /// <param name="param"></param>
    void TimeUp_Task(object param = null)
    {
        // taskSecondsLeft reaches zero only after the tick that displayed 0 has decremented it. The
        // timer then removes itself and hides the panel for the current genre.
        if (taskSecondsLeft <= 0)
        {
            Timers.inst.Remove(TimeUp_Task);
            if (FishingUtility.GetGameGenre() == GameGenre.GOLD)
            {
                rw.visible = false;
            }
            else if (FishingUtility.GetGameGenre() == GameGenre.GATE)
            {
                rw_gk.visible = false;
            }
            else if (FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH)
            {
                jfMc.visible = false;
            }
        }
        else
        {
            if (FishingUtility.GetGameGenre() == GameGenre.GOLD)
            {
                if (goldSubType == GoldSubType.YDYJ || goldSubType == GoldSubType.HDCY || goldSubType == GoldSubType.LYDB)
                {
                    TimeWarning(ct.timerText2);
                    // taskSecondsLeft-- passes the current value to the formatter and then
                    // decrements it, so the display shows the value before this tick's decrement.
                    ct.timerText.text = ct.timerText2.text = FishingUtility.FormatSeconds_m_s(taskSecondsLeft--);
                }
            }
            else if (FishingUtility.GetGameGenre() == GameGenre.GATE)
            {
                if (gateSubType == GateSubType.GATE)
                {
                    TimeWarning(gt.timerText2);
                    gt.timerText.text = gt.timerText2.text = FishingUtility.FormatSeconds_m_s(taskSecondsLeft--);
                    GroupList_GateTable gateTable = LoadTables.GetInstance().GetValue<GroupList_GateTable>(commonGateTableID);
                    int starNum = gt.stars.Length;
                    // delta_time is seconds elapsed since the countdown began, taking WinTime1 in
                    // milliseconds as the full limit. With WinTime1 = 120000 and
                    // taskSecondsLeft = 90, delta_time = 120 - 90 = 30.
                    int delta_time = gateTable.WinTime1 / 1000 - taskSecondsLeft;
                    // Star thresholds are checked from the loosest limit down. Past WinTime1 no
                    // star is left, past WinTime2 one, past WinTime3 two, otherwise every star in
                    // gt.stars stays lit.
                    if (delta_time > gateTable.WinTime1 / 1000)
                        starNum = 0;
                    else if (delta_time > gateTable.WinTime2 / 1000)
                    {
                        starNum = 1;
                        gt.limitText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(82).msg, gateTable.WinTime1 / 1000);
                    }
                    else if (delta_time > gateTable.WinTime3 / 1000)
                    {
                        starNum = 2;
                        gt.limitText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(82).msg, gateTable.WinTime2 / 1000);
                    }
                    // Grays every star from index starNum onward. With three stars and starNum =
                    // 1, stars 1 and 2 turn gray, and they are grayed again on each later tick.
                    for (int i = starNum; i < gt.stars.Length; i++)
                    {
                        gt.stars[i].grayed = true;
                    }
                    // Fish spawning advances only while Main.pauseStatus is false, although the
                    // countdown above keeps running while paused.
                    if (!Main.pauseStatus)
                    {
                        GateTimerTick();
                    }
                }
                else
                {
                    // Other gate subtypes show the plain seconds count in txt_cd and drive
                    // GateTimerTick_guild instead of GateTimerTick.
                    txt_cd.text = (taskSecondsLeft--).ToString();
                    if (!Main.pauseStatus)
                    {
                        GateTimerTick_guild();
                    }
                }

            }
            else if (FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH)
            {
                // DAILYMATCH has no spawning here; it only shows the seconds left in jfTime.
                jfTime.text = (taskSecondsLeft--).ToString();
            }


        }
    }

    /// <summary>
    /// Blinks the given text once the count reaches TIME_WARNING_START: it is visible on even
    /// seconds and hidden on odd ones. The warning sound plays on each such tick while the count is
    /// not negative. Above the threshold the text stays hidden. It is called before the tick's
    /// decrement.
    /// </summary>
    void TimeWarning(GTextField timerText)
    {
        if (taskSecondsLeft <= TIME_WARNING_START)
        {
            timerText.visible = taskSecondsLeft % 2 == 0;
            if (taskSecondsLeft >= 0)
            {
                FishingUtility.PlayAudio("timeWarning");
            }
        }
        else
        {
            timerText.visible = false;
        }
    }

    /// <summary>
    /// Spawns normal-gate fish from the TimerAxis_GroupTable schedule. While isRandomCrowdActive is
    /// set nothing advances, so gateTimerCount and the schedule stay frozen.
    /// </summary>
    void GateTimerTick()
    {
        if (isRandomCrowdActive)
        {
            return;
        }
        // The loop length comes from FishConfigTable first, with ClubConfigTable entry 1 as the
        // fallback when that gives 0. A zero gateTimerLoopTime would make the modulo below throw.
        if (gateTimerLoopTime == 0)
        {
            FishConfigTable fcfgTable = LoadTables.GetInstance().GetValue<FishConfigTable>(commonGateTableID);
            gateTimerLoopTime = fcfgTable.gateBuildFishLoopTime;
        }
        if (gateTimerLoopTime == 0)
            gateTimerLoopTime = LoadTables.GetInstance().GetValue<ClubConfigTable>(1).IntervalTime;
        // gateTimerCount is 0 on the first tick and after each wrap, so the schedule is rebuilt at
        // the start of every loop, before the count moves to 1.
        if (gateTimerCount == 0)
        {
            GateTimerTick_OnStart();
        }
        // gateTimerCount counts ticks and wraps at gateTimerLoopTime, so spawn points are matched
        // in the range 0..gateTimerLoopTime-1. With gateTimerLoopTime = 30 the count goes 1..29,
        // then 0. Reaching 0 rebuilds the spawn schedule on the next tick.
        gateTimerCount = gateTimerCount + 1;
        gateTimerCount = gateTimerCount % gateTimerLoopTime;
        List<int> killList = new List<int>();
        // passedList lives for this tick only. It lets IsPathExist skip a second spawn that would
        // reuse a trace_id already taken in the same tick.
        List<KeyValuePair<int, uint>> passedList = new List<KeyValuePair<int, uint>>();
        // Keys are collected in killList and removed after the loop, because removing from
        // timerAxisSpawnTimes while enumerating it would throw.
        foreach (var pair in timerAxisSpawnTimes)
        {
            if (gateTimerCount == pair.Value)
            {
                killList.Add(pair.Key);
                GateTimerTick_CreateNormalTrace(pair.Key, passedList);
            }

        }
        for (int i = 0; i < killList.Count; i++)
        {
            timerAxisSpawnTimes.Remove(killList[i]);
        }

    }

    /// <summary>
    /// Rebuilds timerAxisSpawnTimes from scratch, giving each matching TimerAxis_GroupTable row a
    /// random spawn tick. Integer Random.Range excludes its upper bound, so the +1 makes
    /// timePointEnd reachable. For example, start 5 and end 8 gives 5, 6, 7 or 8.
    /// </summary>
    void GateTimerTick_OnStart()
    {
        timerAxisSpawnTimes.Clear();
        //region 区分是否有鱼.
        bool no_fish = (LoadTables.GetInstance().GetValue<GroupList_GateTable>(commonGateTableID).NormalFish == 0);
        Dictionary<int, object> axisDict = LoadTables.GetInstance().GetDict<TimerAxis_GroupTable>();
        foreach (var dict in axisDict)
        {
            TimerAxis_GroupTable dt = (TimerAxis_GroupTable)dict.Value;
            //同组闯关的鱼，还有无鱼阵时的鱼.
            if (dt.groupid == commonGateTableID || (dt.groupid == 0 && no_fish))
            {
                // Keys come from the table dictionary and the map was just cleared, so Add does
                // not meet a duplicate key here.
                timerAxisSpawnTimes.Add(dict.Key, UnityEngine.Random.Range(dt.timePointStart, dt.timePointEnd + 1));
            }
        }
    }

    /// <summary>
    /// Builds a client-side trace message for one timer-axis row and queues it on
    /// Network.fishProtoQueue. It uses the same message types that FireFish_Trace and
    /// FireFish_CrowdTrace receive. clientFishUid gives each fish a new uid, and its value before
    /// the increment is copied into elapsedMS.
    /// </summary>
    void GateTimerTick_CreateNormalTrace(int timerAxisID, List<KeyValuePair<int, uint>> existPath)
    {
        Debug.Log("gateTimerCount: " + gateTimerCount + " ,timerAxisID: " + timerAxisID);
        TimerAxis_GroupTable traceTable = LoadTables.GetInstance().GetValue<TimerAxis_GroupTable>(timerAxisID);
        if (traceTable.fishOrCrowd == 0)//0:鱼, 1: 鱼群
        {
            MDM_GF_GAME_SUB_S_FISH_TRACE_NTF data = new MDM_GF_GAME_SUB_S_FISH_TRACE_NTF();
            // Integer Random.Range excludes the upper bound, so trace_id falls in
            // traceIDStart..traceIDEnd-1, and the same applies to fish_kind_id below.
            data.trace_id = (uint)UnityEngine.Random.Range(traceTable.traceIDStart, traceTable.traceIDEnd);
            data.elapsedMS = clientFishUid;
            data.fish_kind_id = (uint)UnityEngine.Random.Range(traceTable.fishKindStart, traceTable.fishKindEnd);
            data.fish_uid = ++clientFishUid;
            // The uid is taken before this check, so a skipped duplicate path still uses up one
            // clientFishUid value. summonerCrowdArrayIDs is filled only for fish that are actually
            // queued.
            if (IsPathExist(existPath, data.trace_id, timerAxisID)) return;
            if (traceTable.CrowdArray != 0)
            {
                summonerCrowdArrayIDs[data.fish_uid] = traceTable.CrowdArray;
            }
            data.Blood = LoadTables.GetInstance().GetValue<FishTable>((int)data.fish_kind_id).PVEBlood;
            existPath.Add(new KeyValuePair<int, uint>(timerAxisID, data.trace_id));
            Network.fishProtoQueue.Enqueue(data);
        }
        else if (traceTable.fishOrCrowd == 1)
        {
            MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF cdata = new MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF();
            cdata.trace_id = (uint)UnityEngine.Random.Range(traceTable.traceIDStart, traceTable.traceIDEnd);
            cdata.elapsedMS = clientFishUid;
            cdata.fishCrowdID = (uint)UnityEngine.Random.Range(traceTable.fishKindStart, traceTable.fishKindEnd);
            CrowdInfoTable cit = LoadTables.GetInstance().GetValue<CrowdInfoTable>((int)cdata.fishCrowdID);
            cdata.fish_count = (uint)cit.fishKindIDs.Count;
            // Creates one CrowdFishInfo per fish kind in the crowd table. Uids run consecutively:
            // a crowd of 4 after clientFishUid = 10 gets 11 to 14.
            cdata.crowdFishInfos = new CrowdFishInfo[cdata.fish_count];
            for (int i = 0; i < cdata.fish_count; i++)
            {
                cdata.crowdFishInfos[i].fish_uid = ++clientFishUid;
                cdata.crowdFishInfos[i].Blood = LoadTables.GetInstance().GetValue<FishTable>((int)cit.fishKindIDs[i]).PVEBlood;
            }
            // This check comes after the uids are assigned, so a skipped crowd still advances
            // clientFishUid by its fish count.
            if (IsPathExist(existPath, cdata.trace_id, timerAxisID)) return;
            existPath.Add(new KeyValuePair<int, uint>(timerAxisID, cdata.trace_id));
            Network.fishProtoQueue.Enqueue(cdata);
        }
    }

    /// <summary>
    /// Wave-based spawning for QCSF and GUILD_COPY gates. curWaveNeedKill is refreshed on every
    /// tick from the wave's table count, and the curGateWave schedule is built while gateTimerCount
    /// is 0.
    /// </summary>
    void GateTimerTick_guild()
    {
        if (isRandomCrowdActive)
        {
            return;
        }


        if (gateSubType == GateSubType.QCSF)
        {
            // QCSF uses the group from GetQcsfGroupID, and GUILD_COPY uses
            // GuildCopySelect.canFightGroupIndex. Other subtypes leave curWaveNeedKill unchanged.
            curWaveNeedKill = TimerAxis_QcsfTable.GetCount(GetQcsfGroupID(), curGateWave);
        }
        else if (gateSubType == GateSubType.GUILD_COPY)
        {
            curWaveNeedKill = TimerAxis_GuildCopyTable.GetCount(GuildCopySelect.canFightGroupIndex, curGateWave);
        }



        if (gateTimerCount == 0)
        {
            if (gateSubType == GateSubType.QCSF)
            {
                GateTimerTick_OnStart_QCSF();
            }
            else if (gateSubType == GateSubType.GUILD_COPY)
            {
                GateTimerTick_OnStart_GUILD_COPY();
            }
        }
        // Unlike GateTimerTick, gateTimerCount is not wrapped here. Each wave's schedule runs once,
        // and it is rebuilt only while gateTimerCount is 0.
        gateTimerCount = gateTimerCount + 1;

        List<int> killList = new List<int>();
        List<KeyValuePair<int, uint>> passedList = new List<KeyValuePair<int, uint>>();
        // Spawn ticks are compared against the count after it is incremented, so a row rolled to
        // tick 1 fires on the first call of the wave.
        foreach (var pair in timerAxisSpawnTimes)
        {
            if (gateTimerCount == pair.Value)
            {
                killList.Add(pair.Key);
                if (gateSubType == GateSubType.QCSF)
                {
                    GateTimerTick_CreateNormalTrace_QCSF(pair.Key, passedList);
                }
                else if (gateSubType == GateSubType.GUILD_COPY)
                {
                    GateTimerTick_CreateNormalTrace_GUILD_COPY(pair.Key, passedList);
                }
            }
        }
        for (int i = 0; i < killList.Count; i++)
        {
            timerAxisSpawnTimes.Remove(killList[i]);
        }
    }

    /// <summary>
    /// Maps qcsfLayer onto a group ID in 1..maxWave, where maxWave is the number of
    /// GroupList_QcsfTable rows and must not be zero. With 5 rows, qcsfLayer 3 gives (3+1) % 5 = 4.
    /// qcsfLayer 4 gives 0, which becomes 5, and qcsfLayer 5 wraps to 1.
    /// </summary>
    int GetQcsfGroupID()
    {
        int maxWave = LoadTables.GetInstance().GetDict<GroupList_QcsfTable>().Count;
        int waveResult = (qcsfLayer + 1) % maxWave;
        return waveResult != 0 ? waveResult : maxWave;
    }

    /// <summary>
    /// Like GateTimerTick_OnStart, but only rows for the current QCSF group and curGateWave are
    /// rolled, each with an inclusive tick range.
    /// </summary>
    void GateTimerTick_OnStart_QCSF()
    {
        timerAxisSpawnTimes.Clear();
        Dictionary<int, object> axisDict = LoadTables.GetInstance().GetDict<TimerAxis_QcsfTable>();
        foreach (var dict in axisDict)
        {
            TimerAxis_QcsfTable dt = (TimerAxis_QcsfTable)dict.Value;
            if (dt.groupid == GetQcsfGroupID() && dt.wave == curGateWave)
            {
                timerAxisSpawnTimes.Add(dict.Key, UnityEngine.Random.Range(dt.timePointStart, dt.timePointEnd + 1));
            }
        }
    }

    /// <summary>
    /// Same as the QCSF version, but rows are filtered by GuildCopySelect.canFightGroupIndex and
    /// curGateWave.
    /// </summary>
    void GateTimerTick_OnStart_GUILD_COPY()
    {
        timerAxisSpawnTimes.Clear();
        Dictionary<int, object> axisDict = LoadTables.GetInstance().GetDict<TimerAxis_GuildCopyTable>();
        foreach (var dict in axisDict)
        {
            TimerAxis_GuildCopyTable dt = (TimerAxis_GuildCopyTable)dict.Value;
            if (dt.groupid == GuildCopySelect.canFightGroupIndex && dt.wave == curGateWave)
            {
                timerAxisSpawnTimes.Add(dict.Key, UnityEngine.Random.Range(dt.timePointStart, dt.timePointEnd + 1));
            }
        }
    }

    /// <summary>
    /// Both per-subtype wrappers only read their row and pass its fields on to
    /// GateTimerTick_CreateNormalTrace_COMMON.
    /// </summary>
    void GateTimerTick_CreateNormalTrace_QCSF(int timerAxisID, List<KeyValuePair<int, uint>> existPath)
    {
        TimerAxis_QcsfTable traceTable = LoadTables.GetInstance().GetValue<TimerAxis_QcsfTable>(timerAxisID);
        GateTimerTick_CreateNormalTrace_COMMON(timerAxisID, existPath, traceTable.fishOrCrowd, traceTable.traceIDStart, traceTable.traceIDEnd, traceTable.fishKindStart, traceTable.fishKindEnd, traceTable.CrowdArray);
    }
    void GateTimerTick_CreateNormalTrace_GUILD_COPY(int timerAxisID, List<KeyValuePair<int, uint>> existPath)
    {
        TimerAxis_GuildCopyTable traceTable = LoadTables.GetInstance().GetValue<TimerAxis_GuildCopyTable>(timerAxisID);
        GateTimerTick_CreateNormalTrace_COMMON(timerAxisID, existPath, traceTable.fishOrCrowd, traceTable.traceIDStart, traceTable.traceIDEnd, traceTable.fishKindStart, traceTable.fishKindEnd, traceTable.CrowdArray);
    }

    /// <summary>
    /// Shared builder for wave gates, following GateTimerTick_CreateNormalTrace with two
    /// differences. Blood comes from GetFishBlood. Once the path check passes, a CMD_C_GateFish is
    /// sent to the server for each fish before the trace is queued locally. FishTimes carries
    /// DateTime.Now.Second, a value from 0 to 59.
    /// </summary>
    void GateTimerTick_CreateNormalTrace_COMMON(int timerAxisID, List<KeyValuePair<int, uint>> existPath, int fishOrCrowd, int traceIDStart, int traceIDEnd, int fishKindStart, int fishKindEnd, int CrowdArray)
    {
        if (fishOrCrowd == 0)//0:鱼, 1: 鱼群
        {
            MDM_GF_GAME_SUB_S_FISH_TRACE_NTF data = new MDM_GF_GAME_SUB_S_FISH_TRACE_NTF();
            data.trace_id = (uint)UnityEngine.Random.Range(traceIDStart, traceIDEnd);
            data.elapsedMS = clientFishUid;
            data.fish_kind_id = (uint)UnityEngine.Random.Range(fishKindStart, fishKindEnd);
            data.fish_uid = ++clientFishUid;
            if (IsPathExist(existPath, data.trace_id, timerAxisID)) return;
            if (CrowdArray != 0)
            {
                summonerCrowdArrayIDs[data.fish_uid] = CrowdArray;
            }
            data.Blood = GetFishBlood((int)data.fish_kind_id);
            // GetFishBlood is evaluated a second time for the message. Both calls read the same
            // tables, so data.Blood and the blood sent to the server match.
            Network.FishNetwork.SendNetWorkMessage(new CMD_C_GateFish() { FishTimes = DateTime.Now.Second, fishUid = (int)data.fish_uid, blood = GetFishBlood((int)data.fish_kind_id) });
            existPath.Add(new KeyValuePair<int, uint>(timerAxisID, data.trace_id));
            Network.fishProtoQueue.Enqueue(data);
        }
        else if (fishOrCrowd == 1)
        {
            MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF cdata = new MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF();
            cdata.trace_id = (uint)UnityEngine.Random.Range(traceIDStart, traceIDEnd);
            cdata.elapsedMS = clientFishUid;
            cdata.fishCrowdID = (uint)UnityEngine.Random.Range(fishKindStart, fishKindEnd);
            CrowdInfoTable cit = LoadTables.GetInstance().GetValue<CrowdInfoTable>((int)cdata.fishCrowdID);
            cdata.fish_count = (uint)cit.fishKindIDs.Count;
            cdata.crowdFishInfos = new CrowdFishInfo[cdata.fish_count];
            for (int i = 0; i < cdata.fish_count; i++)
            {
                cdata.crowdFishInfos[i].fish_uid = ++clientFishUid;
                cdata.crowdFishInfos[i].Blood = GetFishBlood((int)cit.fishKindIDs[i]);
            }
            if (IsPathExist(existPath, cdata.trace_id, timerAxisID)) return;
            // Sends one server message per crowd member, pairing each uid with the blood of the
            // fish kind at the same index in the crowd table.
            for (int i = 0; i < cdata.crowdFishInfos.Length; i++)
            {
                Network.FishNetwork.SendNetWorkMessage(new CMD_C_GateFish() { FishTimes = DateTime.Now.Second, fishUid = (int)cdata.crowdFishInfos[i].fish_uid, blood = GetFishBlood((int)cit.fishKindIDs[i]) });
            }
            existPath.Add(new KeyValuePair<int, uint>(timerAxisID, cdata.trace_id));
            Network.fishProtoQueue.Enqueue(cdata);
        }
    }

    /// <summary>
    /// A non-zero PVEBlood on the fish row always wins. Otherwise QCSF asks the current group row
    /// for blood by layer (qcsfLayer + 1) and fish type, and GUILD_COPY asks its selected group row
    /// by fish type. Any other subtype gets 0.
    /// </summary>
    int GetFishBlood(int fishKindID)
    {
        FishTable fishTable = LoadTables.GetInstance().GetValue<FishTable>(fishKindID);
        if (gateSubType == GateSubType.QCSF)
        {
            return fishTable.PVEBlood != 0 ? fishTable.PVEBlood : ((GroupList_QcsfTable)LoadTables.GetInstance().GetDict<GroupList_QcsfTable>()
                [GetQcsfGroupID()]).GetInitBlood(qcsfLayer + 1, fishTable.fishtype);
        }
        else if (gateSubType == GateSubType.GUILD_COPY)
        {
            return fishTable.PVEBlood != 0 ? fishTable.PVEBlood : ((GroupList_GuildCopyTable)LoadTables.GetInstance().GetDict<GroupList_GuildCopyTable>()
              [GuildCopySelect.canFightGroupIndex]).GetInitBlood(fishTable.fishtype);
        }
        return 0;
    }

    /// <summary>
    /// On the first wave, layerMsg is shown together with either the QCSF checkpoint banner (string
    /// 397 with the 1-based layer) or the guild wave tips, and HideLayerMsg is called at once. On
    /// later waves the checkpoint is hidden and only the wave tips play.
    /// </summary>
    void CheckLayerState()
    {
        if (curGateWave == 1)
        {
            layerMsg.visible = true;
            checkpoint.visible = false;
            if (gateSubType == GateSubType.QCSF)
            {
                checkpoint.visible = true;
                txt_checkpointNum.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(397).msg,
                    qcsfLayer + 1);
                tran_checkpoint.Play(new PlayCompleteCallback(HideCheckpoint));
            }
            else if (gateSubType == GateSubType.GUILD_COPY)
            {
                UpdateLayerState_GuildHd();
            }
            HideLayerMsg();
        }
        else
        {
            checkpoint.visible = false;
            layerMsg.visible = true;
            UpdateLayerState_GuildHd();
        }
    }

    /// <summary>
    /// baseText formats string 398 with curGateWave. The tips are hidden through HideWaveTips once
    /// tran_waveTips finishes.
    /// </summary>
    void UpdateLayerState_GuildHd()
    {
        waveTips.visible = true;
        string baseText = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(398).msg, curGateWave);
        // Waves before the last one (waveCount) show a numbered wave text, while the last wave
        // shows string 396 instead.
        string targetText = curGateWave < waveCount ? baseText : LoadTables.GetInstance().GetValue<Game_StringTable>(396).msg;
        tips_waveTips.text = targetText;
        tran_waveTips.Play(new PlayCompleteCallback(HideWaveTips));
    }

    /// <summary>
    /// Searches linearly by trace ID only, returning true on the first match. The timer-axis IDs
    /// are used just for the log line.
    /// </summary>
    bool IsPathExist(List<KeyValuePair<int, uint>> existPath, uint traceID, int timerAxisID)
    {
        for (int i = 0; i < existPath.Count; i++)
        {
            if (existPath[i].Value == traceID)
            {
                Debug.Log("<color=#FF0000>闯关鱼/鱼群路径重复（找策划） " + existPath[i].Key + ", " + timerAxisID + "</color>");
                return true;
            }
        }
        return false;
    }

    #endregion

    #endregion

    #region 2.3.9.数据通信

    /// <summary>
    /// When the server cancels a task, this only stops the countdown and hides the task panel
    /// through StopTimer.
    /// </summary>
    void OnReceiveAbortFish(CMD_S_GameTaskCancel a)
    {
        StopTimer();
    }

    /// <summary>
    /// 检测当前任务是否完成，并进行播放相应动画和进度条赋值
    /// </summary>
    /// <param name="a"></param>
    void OnReceiveTaskFinish(CMD_S_GameTaskFinish a)
    {
        // Rewards are granted only when the finished task_id matches the one stored by
        // FireNewTask_ClassicalTask, but the timer is stopped either way.
        if (gameTaskStart.task_id == a.task_id)
        {
            CongratulationsAnimation();
            FinishTask();
        }
        StopTimer();
    }

    /// <summary>
    /// 播放“完成任务”动画
    /// </summary>
    void CongratulationsAnimation()
    {
        // Shows endTask and attaches the completion effect prefab at its origin.
        endTask.visible = true;
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_jn_renwu_text", endTask, Vector3.zero, global::f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
    }
    void FinishTask()
    {
        // Each valid reward is shown at its own slot from FlyTargetPosition and then applied by
        // AnimExitFishing.
        List<taskInfos> taskInfoData = gameTaskStart.ValidTaskInfos();
        for (int i = 0; i < taskInfoData.Count; i++)
        {
            FireFish_Tempo((uint)taskInfoData[i].propId, (uint)taskInfoData[i].propCount, FlyTargetPosition(taskInfoData.Count, i), gameTaskStart.chair_id, FishingUtility.GetCannonProps(BulletCount.MyUniqueChairID)[0].cannonID);
            AnimExitFishing((uint)taskInfoData[i].propId, (uint)taskInfoData[i].propCount);
        }
    }
    Vector2 FlyTargetPosition(int count, int i)
    {
        // Splits a width of 1136 into count + 1 equal gaps at height 320. With count 3, i = 0, 1
        // and 2 give x = 284, 568 and 852.
        return new Vector2(1136f / (count + 1) * (i + 1), 320f);
    }

    void OnReceiveTaskStatus(CMD_S_GameTaskStatus a)
    {
        // Shows progress as done/total, such as 3/10, with the total taken from the stored task
        // start.
        ct.progressText.text = a.taskCount + "/" + gameTaskStart.task_count;
    }

    void StopTimer()
    {
        // Only rw is hidden here. rw_gk and jfMc are hidden by TimeUp_Task when the count runs
        // out.
        Timers.inst.Remove(TimeUp_Task);
        rw.visible = false;
    }
    /// <summary>
    /// 服务器下发的道具奖励
    /// </summary>
    /// <param name="a"></param>
    void OnReceiveGateProp(CMD_S_GateProp a)
    {
        // Rebuilds the next-prop list from the message, turning each of the first PropCounts IDs
        // into an entry with count 1. Props 20005 and 20006 also add the energy of the local
        // player's current cannon, read from CannonTable.
        propInfoList_gk.Clear();
        for (int i = 0; i < a.PropCounts; i++)
        {
            uint propID = (uint)a.PropId[i];
            propInfoList_gk.Add(new tagPlayerPropInfo() { PropID = propID, PropCount = (uint)1 });
            if (propID == 20005 || propID == 20006)
            {
                CannonProp cp = FishingUtility.GetCannonProps(BulletCount.MyUniqueChairID)[0];
                if (cp != null)
                {
                    int add = LoadTables.GetInstance().GetValue<CannonTable>((int)cp.cannonID).energy;
                    AddCannonEnergy(BulletCount.MyUniqueChairID, (uint)add, 0);
                }
            }
        }
        // Setting numItems makes the list show exactly PropCounts entries.
        next_prop_gk.numItems = a.PropCounts;
    }
    /// <summary>
    /// 战斗结束，服务端返回战斗结算数据
    /// </summary>
    /// <param name="a"></param>
    void OnReceiveGateLayerResult(CMD_S_UserGateInfos a)
    {
        // QCSF layers go to ShowQcsfLayerResult only. Other gates mark the room as exiting and
        // send an abort to the server. They then open CheckoutFailed when starlevel is 0, or
        // CheckoutSuccess with the gate table ID and the result otherwise.
        if (gateSubType == GateSubType.QCSF)
        {
            ShowQcsfLayerResult(a);
            return;
        }
        isExitingRoom = true;
        Network.FishNetwork.SendNetWorkMessage(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT());
        if (a.starlevel == 0)
        {
            UIManager.Instance.ShowUIForms("CheckoutFailed");
        }
        else
        {
            UIManager.Instance.ShowUIForms("CheckoutSuccess", commonGateTableID, a);
        }
        rw_gk.visible = false;
    }

    #endregion

    #region 2.3.10.玩家行为追踪

    /// <summary>
    /// 发起好友申请
    /// </summary>
    void OnPublicAddFriendButtonClick()
    {
        // The menu is hidden first, so it closes even when the selected seat is empty.
        headMenu.visible = false;
        CannonProp cannonPropToAddFriend = FishingUtility.GetCannonPropOfLogicChairID(headMenuChairID);
        if (cannonPropToAddFriend != null)
        {
            // The request pairs the logged-in user with the player seated at the chair selected in
            // headMenuChairID, and nothing is sent when that seat is empty.
            Singleton<HttpHelper>.Instance.requestSendFriendApplication<string>("InterfaceQpApi/Friend/SetFriendApplication.aspx", new Action<HttpConvert>(OnHttpTips), MainUI.LoginMsg.dwUserID.ToString(), cannonPropToAddFriend.userID.ToString());
        }
    }
    /// <summary>
    /// 查看用户信息
    /// </summary>
    void OnPublicViewProfileButtonClick()
    {
        // Opens the other player's profile form with that seat's user ID. An empty seat only
        // closes the menu.
        headMenu.visible = false;
        CannonProp cannonPropToViewProfile = FishingUtility.GetCannonPropOfLogicChairID(headMenuChairID);
        if (cannonPropToViewProfile != null)
            UIManager.Instance.ShowUIForms("OtherRoleMessag", (int)cannonPropToViewProfile.userID);
    }
    /// <summary>
    /// 关闭等级红利界面
    /// </summary>
    void OnCutOutBounsButtonClick()
    {
        contentPane.GetChild("groupJihuo2wa").visible = false;
    }

    #endregion

    #region 2.3.10.玩家交互

    #region 2.3.10.1.炮座点击事件

    /// <summary>
    /// The _Lose and _Win handlers settle a pending auto-shoot toggle. _Win shows the on state and
    /// _Lose the off state, and both clear isAutoShootPending.
    /// </summary>
    void OnAutoShoot_Lose()
    {
        autoShootOn.visible = false;
        autoShootOff.visible = true;
        isAutoShootPending = false;
    }

    void OnAutoShoot_Win()
    {
        autoShootOn.visible = true;
        autoShootOff.visible = false;
        isAutoShootPending = false;
    }

    /// <summary>
    /// Same pattern for the clear-all toggle, clearing isClearAllPending.
    /// </summary>
    void OnClearAll_Lose()
    {
        clearAllOn.visible = false;
        clearAllOff.visible = true;
        isClearAllPending = false;
    }

    void OnClearAll_Win()
    {
        clearAllOn.visible = true;
        clearAllOff.visible = false;
        isClearAllPending = false;
    }


    #endregion

    #region 2.3.10.2.操作板炮座- 移动炮座

    /// <summary>
    /// A touch leaving the left control makes the cannon seat touchable again, while leaving the
    /// right control makes it untouchable.
    /// </summary>
    void OnControlPannelMoveLeftTouOut()
    {
        isSeatPressed = false;
        isSeatLeft = true;
        cannonSeat.touchable = true;
    }
    /// <summary>
    /// Releasing left closes the panel, makes it untouchable and hides the cannon seat.
    /// </summary>
    void OnControlPannelMoveLeftRelease()
    {
        SetControlPanelOpen(false, 1);
        isSeatShown = false;
        controlPanel.touchable = false;
        HideCannonSeat();
    }
    void OnControlPannelMoveRightTouOut()
    {
        isSeatPressed = false;
        isSeatLeft = false;
        cannonSeat.touchable = false;
    }
    /// <summary>
    /// Releasing right closes the panel but shows the seat and leaves the panel touchable.
    /// </summary>
    void OnControlPannelMoveRightRelease()
    {
        SetControlPanelOpen(false, 2);
        isSeatShown = true;
        controlPanel.touchable = true;
        SetCannonSeatVisible(isSeatShown);
    }
    /// <summary>
    /// Cancel clears isSeatShown and panel touch but, unlike the left release, does not call
    /// HideCannonSeat.
    /// </summary>
    void OnControlPannelCancel()
    {
        SetControlPanelOpen(false, 3);
        isSeatShown = false;
        controlPanel.touchable = false;
    }

    /// <summary>
    /// The signature fits a FairyGUI timer callback, and the method only sets isExitingRoom.
    /// </summary>
    void MarkAborting(object param)
    {
        isExitingRoom = true;
    }

    void ResetBattlePowerScale()
    {
        battlePower.scale = Vector2.one;
    }

    /// <summary>
    /// Both auto-fire setters clear isAutoFireTogglePending as well as setting the state.
    /// </summary>
    void EnableAutoFire()
    {
        isAutoFireEnabled = true;
        isAutoFireTogglePending = false;
    }

    void DisableAutoFire()
    {
        isAutoFireEnabled = false;
        isAutoFireTogglePending = false;
    }

    /// <summary>
    /// Opening resets the seat press state and marks the panel open, visible and touchable. It then
    /// plays t0 and calls OnControlPanelOpened when the transition ends.
    /// </summary>
    void OnControlPannelOpen()
    {
        isSeatPressed = false;
        isSeatLeft = true;
        cannonSeat.touchable = true;
        SetControlPanelOpen(true, 4);
        controlPanel.visible = true;
        controlPanel.touchable = true;
        controlPanel.GetTransition("t0").Play(new PlayCompleteCallback(OnControlPanelOpened));
    }

    /// <summary>
    /// Resume closes the panel and shows the seat, like the right release.
    /// </summary>
    void OnControlPannelResume()
    {
        SetControlPanelOpen(false, 5);
        isSeatShown = true;
        controlPanel.touchable = true;
        SetCannonSeatVisible(true);
    }

    void ResetClearAllCheck()
    {
        isAutoShootPending = false;
    }

    #endregion

    #endregion

    #endregion
}
