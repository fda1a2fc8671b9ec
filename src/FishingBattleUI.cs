/*
 * Tears down and resets the battle screen, picks room-specific widgets by game genre, and handles
 * server messages for firing, hits, skills, cannons and purchases. A fire message runs through
 * ReceiveUserFire, UserFireToAnother and Spawn. Spawn either checks laser hits on the spot and
 * sends the catch request, or hands the bullet to DespawnCore, which records it in the seat's
 * BulletCount dictionary under its bullet ID. A catch message goes through HitFish, which updates
 * scores in HitSendToAnother and then blood and kills in ToMyPlayerHitMsgHandler, and then through
 * BulletFly, which despawns the recorded bullet. FormClear and ResetProcessBar reset the shared
 * state these paths read, including static FiredBullets flags, timers and effect dictionaries.
 */
using UnityEngine;
using FairyGUI;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;
using DG.Tweening;
using Image = UnityEngine.UI.Image;
using Prop;

public partial class FishingBattleUI : BaseUIForm
{
    /// <summary>
    /// Returns the form to its pre-battle state by running the smaller clear helpers first, then
    /// resetting flags, managers, timers, pooled audio, effect objects and static bullet settings.
    /// </summary>
    private void FormClear()
    {
        CommonClear();
        isUIInit = false;
        initReInLogic = true;
        isUIReEnableComplete = false;
        if (setBulletWidthTweener != null)
        {
            // Each tweener is destroyed and its field nulled, so the null checks here and
            // elsewhere do not act on a destroyed object.
            Destroy(setBulletWidthTweener);
            setBulletWidthTweener = null;
        }
        if (crtSetBulletWidthTweener != null)
        {
            Destroy(crtSetBulletWidthTweener);
            crtSetBulletWidthTweener = null;
        }
        is_ScoreTweenerFinish = false;
        is_yuanbaoTweenerFinish = false;

        SkillClear();
        ReceiveDataClear();
        PropClear();
        isRepeatedPromptGiftGiven = true;

        // Both skill ID lists and the cannon manager are emptied, so a new battle starts with no
        // skills or cannons carried over from the last one.
        skillPropMgr.skillIDs.Clear();
        skillPropMgr.addSkillIDs.Clear();
        cannonPropMgr.Clear();
        // Removing the CountGatePropTime callback stops the gate prop countdown from ticking after
        // its state has been cleared.
        Timers.inst.Remove(CountGatePropTime);
        DespawnAudio.cacheAudioGoDict.Clear();
        // Unity's Destroy only takes effect at the end of the frame, so childCount stays the same
        // during this loop and GetChild(i) reaches every child.
        for (int i = 0; i < fishSoundsParentTransform.childCount; i++)
        {
            Destroy(fishSoundsParentTransform.GetChild(i).gameObject);
        }
        ResetPageTimerByPeriod();

        // Every effect object on every cannon is destroyed before the dictionary is cleared, so no
        // entry is left pointing at a destroyed object.
        foreach (var cannonEffectProps in cannonEffectPropDict)
        {
            List<CannonEffectProp> cannonEffectPropList = cannonEffectProps.Value;
            for (int i = 0; i < cannonEffectPropList.Count; i++)
            {
                Destroy(cannonEffectPropList[i].go);
            }
        }
        cannonEffectPropDict.Clear();
        // These FiredBullets fields are static and outlive this form, so they are reset here and
        // the next battle does not start with auto fire or fish following turned on.
        FiredBullets.isAutoFire = false;
        FiredBullets.isSwitchingScene = false;
        FiredBullets.followFishProp = null;
        isOpenedGuide = false;
        gatePropIDs.Clear();
        aliveFishIDQue.Clear();
        isOpenBossProcessBar = false;
        isScoreInitPending = true;
        // A chained assignment sets both leaf counters to -1, and the next line does the same with
        // 0 for the flop and raffle counts.
        BattleSettlement.enterLeafNum = BattleSettlement.currentLeafNum = -1;
        gateIntFlopCount = gateIntRaffleCount = 0;
        Timers.inst.Remove(RemoveCommon);
    }

    /// <summary>
    /// Hides mode-specific widgets, empties the bullet lists and effect layers, and drops cached
    /// per-seat data so the next room starts from a blank layout.
    /// </summary>
    private void ResetProcessBar()
    {
        rushFrenzyBgForAllRoom.visible = false;
        rushFrenzyBg.visible = false;
        bulletCountList.numItems = bulletCountList1.numItems = 0;
        // RemoveChildren with dispose set to true removes and disposes every child of the layer,
        // from index 0 to numChildren.
        layerBloodParent.RemoveChildren(0, layerBloodParent.numChildren, true);
        fguiEffectLayer1.RemoveChildren(0, fguiEffectLayer1.numChildren, true);
        fguiEffectLayer2.RemoveChildren(0, fguiEffectLayer2.numChildren, true);
        fguiEffectLayer3.RemoveChildren(0, fguiEffectLayer3.numChildren, true);
        rw.visible = rw_gk.visible = false;
        challengeCountDown1.timerText2.visible = challengeCountDown2.timerText2.visible = false;
        mirrorImgGroup.SetActive(false);
        gatePageAwardPanel.visible = true;
        redbox.visible = false;
        gateRewardLayer.visible = false;
        bossProcessBar.visible = false;
        SetLayerBottomVisible(false);
        checkDataLayer.visible = false;
        GateRewardNumLayer.visible = false;
        GateRewardNumLayer1.visible = false;
        GatePlayerNumLayer.visible = false;
        gatePropTimer.visible = gatePropTimerImg.visible = gatePropIcon.visible = false;
        rw.visible = false;
        userListLayer.visible = actLayer.visible = gateWHlayer.visible = gateKindLayer.visible = false;
        ComBulletPos(false);
        // This must come after ComBulletPos(false), because ComBulletPos always makes btnHide
        // visible and this line hides it again.
        btnMove.visible = autoFireGGraph.visible = btnHide.visible = false;
        gateWHlayerGroup.visible = false;

        // Clearing the cached Animator makes ModelAnimGet look it up again on the next shot, which
        // matters when a seat's model is replaced.
        for (int i = 0; i < modelGos.Length; i++)
        {
            modelGos[i].modelAnim2 = null;
        }

        // Each saved object is destroyed and its slot set to null, while the array keeps its
        // length for reuse.
        for (int i = 0; i < lastReceiveDatas.Length; i++)
        {
            GameObject _lastData = lastReceiveDatas[i];
            Object.Destroy(_lastData);
            lastReceiveDatas[i] = null;
        }
        // Only the queues are emptied; the keys in sumReceiveDataDict stay, so later code can
        // still find a queue for each key.
        foreach (KeyValuePair<ushort, Queue<long>> item in sumReceiveDataDict)
        {
            item.Value.Clear();
        }
        for (int i = 0; i < isRepeatedReceivedList.Length; i++)
        {
            isRepeatedReceivedList[i] = false;
        }

        animSetNextState.SetActive(false);
    }

    /// <summary>
    /// Resets the score and gate counters shared by all room types; crtScore goes back to 1 and the
    /// summon boss text is set to "0" to match the zeroed total.
    /// </summary>
    private void CommonClear()
    {
        commonGateTableID = 0;
        crtScore = 1;
        cachedScore = 0;
        gateFishKilled = 0;
        gateWaIDs.Clear();
        curLuckValue = 0;
        summonBossAccumulatedMoney = 0;
        summonBossMoneyText.text = "0";
        summonBossFishIDs.Clear();
        FiredBullets.followFishProp = null;
    }

    /// <summary>
    /// Every slot in the prop list is refreshed with zero values and null data, which blanks the
    /// slot while keeping it in the list.
    /// </summary>
    private void PropClear()
    {
        for (int i = 0; i < propList.numItems; i++)
        {
            BattlePropItem item = propList.GetChildAt(i) as BattlePropItem;
            item.RefreshGrid(i, 0, 0, null);
        }
    }

    /// <summary>
    /// Hides the seven skill banner components named sf_jn_show_101 through sf_jn_show_107;
    /// SetSpecialProcessBarValue shows a banner by a name taken from the skill table.
    /// </summary>
    private void SkillClear()
    {
        for (int i = 101; i <= 107; i++)
        {
            contentPane.GetChild("sf_jn_show_" + i).visible = false;
        }
    }
    /// <summary>
    /// Destroys every object saved in lastRDList and then empties the list, so the list never holds
    /// destroyed entries.
    /// </summary>
    private void ReceiveDataClear()
    {
        for (int i = 0; i < lastRDList.Count; i++)
        {
            Object.Destroy(lastRDList[i]);
        }
        lastRDList.Clear();
    }
#region 刷新UI

    /// <summary>
    /// This and the next three selectors return the "ForAllRoom" or first widget when
    /// IsCommonFishingRoom is true (GATE or DAILYMATCH) and the other variant in every other genre.
    /// </summary>
    private GObject RushFrenzyBg()
    {
        return IsCommonFishingRoom() ? rushFrenzyBgForAllRoom : rushFrenzyBg;
    }

    private GGraph RushFrenzySliderFillBg()
    {
        return IsCommonFishingRoom() ? rushFrenzyFillBgForAllRoom : rushFrenzyFillBg;
    }

    private GGraph XiBlessing()
    {
        return IsCommonFishingRoom() ? awardNumLayer : awardNumLayer1;
    }

    private GProgressBar RushFrenzyProgressBar()
    {
        return IsCommonFishingRoom() ? progressBarForAllRoom : progressBar;
    }

    
    /// <summary>
    /// 是否通用捕鱼场（闯关、每日赛）
    /// </summary>
    /// <returns></returns>
    private bool IsCommonFishingRoom()
    {
        return FishingUtility.GetGameGenre() == GameGenre.GATE || FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH;
    }

    /// <summary>
    /// Seats with an even unique chair ID use bulletCountList and jineng3, while odd seats use
    /// bulletCountList1 and jineng2; for example, chair 2 gives the first pair and chair 1 the
    /// second.
    /// </summary>
    private GList BulletCountList()
    {
        return IsRightDIYType() ? bulletCountList : bulletCountList1;
    }

    private GObject BulletCountLayer()
    {
        return IsRightDIYType() ? jineng3 : jineng2;
    }

    private bool IsRightDIYType()
    {
        return (int)BulletCount.MyUniqueChairID % 2 == 0;
    }


    /// <summary>
    /// 修改子弹
    /// </summary>
    private void ReceiveUserComeOrMatching(CMD_GR_UserStatus obj)
    {
        // The record is looked up by the user ID as a string; if none exists the packet is
        // ignored, and it is also ignored when the user sits at a different table.
        UserComeOrMatchProp userComeOrMatchProp = Singleton<SingletonListMgr<UserComeOrMatchProp>>.Instance.GetItem(obj.dwUserID.ToString());
        if (userComeOrMatchProp == null)
        {
            return;//接收到不匹配的包解析失败
        }
        //当前桌ID和服务器发过来的桌ID匹配，才进行刷新UI
        if (userComeOrMatchProp.GetUniqueTableID() == BulletCount.MyTableID)
        {
            // For status 0, 1 or 6, each of the user's cannons has its bullet counters hidden, its
            // BulletCount and SkillPropMgr entries removed, and its level and skill effects
            // cleared.
            if (obj.cbUserStatus == 0 || obj.cbUserStatus == 1 || obj.cbUserStatus == 6)
            {
                ushort uniqueChairID = userComeOrMatchProp.GetUniqueChairID();
                List<CannonProp> getCannonPropList = FishingUtility.GetCannonProps(uniqueChairID);
                for (int i = 0; i < getCannonPropList.Count; i++)
                {
                    CannonProp tmpCn = getCannonPropList[i];
                    Debug.Log("set cannon false - UserStatusHandler " + FishingUtility.GetLogicChairID(uniqueChairID, tmpCn.cannonID));
                    oriBulletCount[FishingUtility.GetLogicChairID(uniqueChairID, tmpCn.cannonID)].visible = bulletCount[FishingUtility.GetLogicChairID(uniqueChairID, tmpCn.cannonID)].visible =false;
                    // uChairIdCannonIdConfig is indexed with cannonID - 1, so cannon IDs are
                    // 1-based here: cannon 1 reads index 0 of the seat's row.
                    Singleton<SingletonListMgr<BulletCount>>.Instance.Remove(Main.uChairIdCannonIdConfig[uniqueChairID][tmpCn.cannonID - 1]);
                    Singleton<SingletonListMgr<SkillPropMgr>>.Instance.Remove(Main.uChairIdCannonIdConfig[uniqueChairID][tmpCn.cannonID - 1]);
                    ClearCannonEffect(uniqueChairID, tmpCn.cannonID, BatteryEffectType.CANNON_LVL);
                    ClearCannonEffect(uniqueChairID, tmpCn.cannonID, BatteryEffectType.SKILL);
                }
                getCannonPropList.Clear();
                // With status 6 the user record is kept; with 0 or 1 it is removed as well, so
                // later lookups for that user return null.
                if (obj.cbUserStatus != 6)
                {
                    Singleton<SingletonListMgr<UserComeOrMatchProp>>.Instance.Remove(obj.dwUserID.ToString());
                }
            }
        }
    }

    /// <summary>
    /// S_GameConfig回来刷新UI
    /// </summary>
    private void ReceiveGameConfig(CMD_S_GameConfig resData)
    {
        // The config is stored under key 1 before any refresh runs, so the refresh methods called
        // below can read the new values.
        Singleton<SingletonDictMgr<CMD_S_GameConfig>>.Instance.Modify(1, resData);

        if (FishingUtility.GetGameGenre() == GameGenre.GOLD)
        {
            RefreshGold();
            if (GoldRoomType == GoldSubType.CMMTLBY)
            {
                //First time to play, ready to display Help
                if (!PlayerPrefs.HasKey("FishingBattleShowHelp")||PlayerPrefs.GetInt("FishingBattleShowHelp")==0)
                {
                    // The help form opens whenever the FishingBattleShowHelp preference is missing
                    // or 0; this method never sets that preference itself.
                    UIManager.Instance.ShowUIForms(nameof(HelpGameUI));
                }
            }
        }
        else if (FishingUtility.GetGameGenre() == GameGenre.GATE)
        {
            RefreshGate();
        }
        // Bullet resources and width are set after the genre-specific refresh; the award panel is
        // then hidden and the progress bar updated.
        SetBulletRes();
        SetBulletWidth();
        
        gatePageAwardPanel.visible = false;
        SetJProgress();
    }

    /// <summary>
    /// Chooses whether the prop list shows for the current genre; genres not listed here leave the
    /// layout unchanged.
    /// </summary>
    private void CheckToggleBulletWH()
    {
        GameGenre crtGameGenre = FishingUtility.GetGameGenre();
        if (crtGameGenre == GameGenre.GOLD)
        {
            ComBulletPos(true);
            // In GOLD rooms the WH group appears only in the HDCY and LYDB sub-types, and in GATE
            // rooms the prop list is hidden only for BOSS_50001.
            gateWHlayerGroup.visible = GoldRoomType == GoldSubType.HDCY || GoldRoomType == GoldSubType.LYDB;
        }
        else if (crtGameGenre == GameGenre.QUICKMATCH)
        {
            ComBulletPos(true);
            gateKindLayer.visible = true;
        }
        else if (crtGameGenre == GameGenre.DAILYMATCH)
        {
            ComBulletPos(false);
        }
        else if (crtGameGenre == GameGenre.GATE)
        {
            if (gateRoomType != GateSubType.BOSS_50001)
            {
                ComBulletPos(true);
            }
            else
            {
                ComBulletPos(false);
            }
        }
    }

    /// <summary>
    /// Sets the visibility of the prop list, its background and the show button, always shows the
    /// hide button, and slides bulletPosList back into view.
    /// </summary>
    private void ComBulletPos(bool isPropListShow)
    {
        bulletPosList.GetChild("jn_bg").visible = isPropListShow;
        propList.visible = btnShow.visible = isPropListShow;
        btnHide.visible = true;
        isMoveRight = true;
        btnMove.visible = false;
        // The slide takes 0.3 seconds to reach bulletPosListYinXian, and StopMoveWH runs when it
        // ends.
        bulletPosList.TweenMoveX(bulletPosListYinXian, 0.3f).OnComplete(StopMoveWH);
    }


    /// <summary>
    /// For a GATE entry the arguments must be exactly three: the genre, a List&lt;int&gt; of gate
    /// prop IDs and an int table ID; the casts assume those types.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length == 3 && (GameGenre)arvgs[0] == GameGenre.GATE)
        {
            gatePropIDs.Clear();
            List<int> getList = (List<int>)arvgs[1];
            for (int i = 0; i < getList.Count; i++)
            {
                // Zero IDs are skipped, so an input of {0, 12, 0, 7} leaves gatePropIDs as {12,
                // 7}.
                if (getList[i] != 0)
                {
                    gatePropIDs.Add(getList[i]);
                }
            }
            commonGateTableID = (int)arvgs[2];
        }
    }
    #endregion

    #region toMyPlayer
    
    private void ReceiveGameOption(CMD_GF_UserGameOption resData)
    {
        
    }
#endregion

    #region toAnother
    /// <summary>
    /// ToAnother接收  子弹发射
    /// </summary>
    private void ReceiveUserFire(MDM_GF_GAME_CMD_S_UserFire resData)
    {
        Debug.Log("            userFire x, y: " + resData.point.x+" , "+ resData.point.y+" ,chairID: "+resData.chair_id);

        // The logic chair combines the seat and the cannon ID, and it indexes the per-cannon
        // bullet counters; the counters are made visible on the first shot seen from that cannon.
        ushort logicChairID = FishingUtility.GetLogicChairID(resData.chair_id, (uint)resData.bulletInfo.cannonId);
        if (!oriBulletCount[logicChairID].visible)
        {
            oriBulletCount[logicChairID].visible =
                bulletCount[logicChairID].visible = true;
        }

        BulletInfo getBulletInfo = resData.bulletInfo;

        // In GOLD rooms on the old YMBZ mode the bullet count is passed in the money slot and also
        // stored as the player's own bullet count; in every other case body_money is passed.
        if (FishingUtility.GetGameGenre() == GameGenre.GOLD
            && FishingUtility.IsOldYMBZ())
        {
            if (resData.chair_id == BulletCount.MyUniqueChairID)
            {
                MainUI.LoginMsg.lGameUserButtle = resData.bulletNum;
            }
            UserFireToAnother(resData.chair_id, resData.point, getBulletInfo.cannonId, getBulletInfo.bullet_idNum, getBulletInfo.bullet_idArry, resData.bulletNum,resData.cannon_energy);
        }
        else
        {
            UserFireToAnother(resData.chair_id, resData.point, getBulletInfo.cannonId, getBulletInfo.bullet_idNum, getBulletInfo.bullet_idArry, resData.body_money, resData.cannon_energy);
        }
        //金币更新逻辑
        if (resData.chair_id == BulletCount.MyUniqueChairID
            && FishingUtility.GetGameGenre() == GameGenre.GOLD)
        {
            // For the player's own seat in GOLD rooms, an empty balance in HDCY or LYDB asks the
            // web service for benefits info, and zero bullets in old YMBZ asks to buy more.
            if (FishingUtility.Is_HDCY_LYDB_GameGenre())
            {
                if (resData.body_money == 0)
                {
                    Singleton<HttpHelper>.Instance.requestUIDTime<UserGetBenefitsInfoData>("InterfaceQpApi/User/UserGetBenefitsInfo.aspx", UserGetBenefitsInfoCallback, MainUI.LoginMsg.dwUserID.ToString());
                }
            }
            else if(FishingUtility.IsOldYMBZ()
                &&resData.bulletNum == 0)
            {
                ReqBuyYmbzCount();
            }
        }
    }

    /// <summary>
    /// Sends the web benefits request and the CMD_C_GET_RELIEF network message together; the web
    /// reply is only logged by HttpInfoCallback.
    /// </summary>
    private void UserGetBenefitsInfo()
    {
        Singleton<HttpHelper>.Instance.requestUserGetBenefits<UserGetBenefitsData>("InterfaceQpApi/User/UserGetBenefits.aspx", HttpInfoCallback, new string[] { MainUI.LoginMsg.dwUserID.ToString(), "game" });

        Network.FishNetwork.SendNetWorkMessage(new CMD_C_GET_RELIEF());
    }

    private void HttpInfoCallback(HttpConvert httpRes)
    {
        Debug.Log("UserGetBenefits afterReceive obj.msg: " + httpRes.msg);
    }
    /// <summary>
    /// ToAnother接收  子弹退炮
    /// </summary>
    private void ReceiveBuyBullet(CMD_S_BUY_BULLET resData)
    {
        // Only purchases for the player's own seat are handled; a failure shows string 201 filled
        // in with the name of the coin prop from the prop table.
        if (resData.chair_id == BulletCount.MyUniqueChairID)
        {
            if (resData.buyOk)
            {
                ymbzBuyTimes = resData.buyTimes;
                MainUI.LoginMsg.lGameUserButtle = resData.BulletNum;
                //金币更新逻辑
                RefreshGoldInfo(resData.chair_id, resData.BulletNum);
            }
            else
            {
                string errMsg = LoadTables.GetInstance().GetValue<Game_StringTable>(201).msg;
                TipsBox.Instance.ShowTipsBox(string.Format(errMsg, LoadTables.GetInstance().GetValue<PropTable>(resData.coinPropId).PropName));
            }
        }
    }

    /// <summary>
    /// Applies the buy times and bullet count for the chair named in the message, without the
    /// own-seat check that ReceiveBuyBullet makes.
    /// </summary>
    private void ReceiveMonsterBulletInfoNtf(CMD_S_MONSTER_BULLETINFO_NTF resData)
    {
        ymbzBuyTimes = resData.buyTimes;
        MainUI.LoginMsg.lGameUserButtle = resData.bulletNum;
        //金币更新逻辑
        RefreshGoldInfo(resData.chair_id, resData.bulletNum);
    }

    private void GetReliefMsgHandler(CMD_S_GET_RELIEF resData)
    {
        RefreshGoldInfo(resData.chair_id, resData.UserScore);
    }

    private void ReceiveBuySkillProp(CMD_S_BUY_SKILL_PROP resData)
    {
        if (resData.buyOk)
        {
            for (int i = 0; i < skillLeftNumList.Count; i++)
            {
                // The first slot with a matching PropID gets a new entry with the updated count,
                // and the prop list child at the same index has its text updated; skillLeftNumList
                // and propList must therefore stay in the same order.
                if (skillLeftNumList[i].PropID == resData.skillPropId)
                {
                    skillLeftNumList[i] = new tagPlayerPropInfo() {PropID = (uint) resData.skillPropId, PropCount = (uint) resData.skillPropCount};
                    BattlePropItem tmpbi = propList.GetChildAt(i) as BattlePropItem;
                    tmpbi.propCountTextField.text = resData.skillPropCount.ToString();
                    break;
                }
            }
        }
        else
        {
            string errMsg = LoadTables.GetInstance().GetValue<Game_StringTable>(201).msg;
            TipsBox.Instance.ShowTipsBox(string.Format(errMsg, LoadTables.GetInstance().GetValue<PropTable>(resData.coinPropId).PropName));
        }
    }

    /// <summary>
    /// ToAnother射击效果
    /// </summary>
    /// <param name="uniqueChairID"></param>
    /// <param name="point"></param>
    /// <param name="cannonID"></param>
    /// <param name="bulletIDNum"></param>
    /// <param name="bulletIDArry"></param>
    /// <param name="userMoney"></param>
    /// <param name="cannonEnergy"></param>
    private void UserFireToAnother(ushort uniqueChairID, SPoint point, int cannonID, int bulletIDNum, int[] bulletIDArry, long userMoney,uint cannonEnergy)
    {
        // Plays one shot for any seat: it turns the cannon toward the target, plays the fire
        // animations, spawns the main bullet and then spreads any extra bullets.
        ushort logicChairID = FishingUtility.GetLogicChairID(uniqueChairID, (uint)cannonID);
        ModelAnimGet(logicChairID);
        bool isMe = uniqueChairID == BulletCount.MyUniqueChairID;
        if (isMe)
        {
            // Only the player's own seat updates energy-based bullet numbers, and a flash prompt
            // appears when energy drops below cannonEnergyPromptValue.
            ModifyBulletNumAccordingToPromptReach(uniqueChairID, cannonEnergy, 0);
            if (cannonEnergy < cannonEnergyPromptValue)
            {
                FlashPrompt();
            }
        }

        RefreshGoldInfo(uniqueChairID,userMoney);
        GObject cannon = modelGos[logicChairID].hulu;

        // The cannon anchor's world position is turned into screen space with the FairyGUI stage
        // camera, so it can be compared with the target point in screen pixels.
        Vector3 linghuInitPos = modelGos[logicChairID].huluAnchorObj.displayObject.cachedTransform.position;
        //世界坐标转换成二维坐标
        Vector3 linghuInitPosScr = StageCamera.main.WorldToScreenPoint(linghuInitPos);
        SPoint initPoint = FishingUtility.GetTargetFguiSPoint(isMe, point);
        Vector2 linghu2MouseDir = new Vector2(NumericExtension.GetScreenXPos(initPoint.x),
                                             NumericExtension.GetScreenYPos(initPoint.y)) - new Vector2(linghuInitPosScr.x, linghuInitPosScr.y);
        linghu2MouseDir.Normalize();
        // Atan2 gives the aim angle in degrees, measured counterclockwise from the positive x
        // axis.
        float rot = Mathf.Atan2(linghu2MouseDir.y, linghu2MouseDir.x) * Mathf.Rad2Deg;

        rot = FishingUtility.GetTargetAngle(logicChairID, rot);
        // After GetTargetAngle adjusts the angle for the seat, values between -90 and 0 become 0
        // and values at or below -90 become 180, so the cannon never aims below horizontal; for
        // example -30 becomes 0 and -120 becomes 180.
        if (rot < 0 && rot > -90)
        {
            rot = 0;
        }
        else if (rot <= -90)
        {
            rot = 180;
        }
        if (rot == 0 || rot == 180)
        {
            Debug.Log("<color=#FFAAAA>子弹水平了 pt: </color>" + point.x + " , " + point.y);
        }
        // Turning by 90 - rot makes straight up (rot 90) give 0; rot 0 gives 90 and rot 180 gives
        // -90.
        modelGos[logicChairID].huluParent.rotation = 90 - rot;
        modelGos[logicChairID].huluPointParentObj.rotation = 90 - rot;
        if (modelGos[logicChairID].linghuEffect != null)
        {
            if (!modelGos[logicChairID].linghuEffect.activeSelf)
            {
                modelGos[logicChairID].linghuEffect.SetActive(true);
            }
        }
        // The 3D model's rotation is reset to Init3DHlwQuat before it is turned, so turns from
        // earlier shots do not add up.
        modelGos[logicChairID].modelView.RenderImage.modelRoot.localRotation = Init3DHlwQuat;
        modelGos[logicChairID].modelView.RenderImage.modelRoot.transform.Rotate(Vector3.up, 90 - rot);
        if (modelGos[logicChairID].modelAnim2 != null && modelGos[logicChairID].linghuAnim != null)
        {
            // The fire animation only starts when the Animator is not already in Pt_Linghu_fapao,
            // so shots in quick succession do not restart it.
            if (!modelGos[logicChairID].modelAnim2.GetCurrentAnimatorStateInfo(0).IsName("Pt_Linghu_fapao"))
            {
                modelGos[logicChairID].linghuAnim.Play("Pt_Linghu_fapao");
            }
        }
        SwitchCannonAni(uniqueChairID, LoadTables.GetInstance().GetValue<CannonResTable>(cannonID).CMActPugong, true, (uint)cannonID, LoadTables.GetInstance().GetValue<CannonResTable>(cannonID).CMActDaiji);
        // The attack effect is turned on only while it is off, and a single 0.5 second timer then
        // calls SwitchPuGong, so one activation schedules one callback.
        if (modelGos[logicChairID].pugongGo != null)
        {
            if (!modelGos[logicChairID].pugongGo.activeSelf)
            {
                modelGos[logicChairID].pugongGo.SetActive(true);
                Timers.inst.Add(0.5f,1, SwitchPuGong);
            }
        }
        BulletRes getBulletRes = FishingUtility.GetBulletResIDs(uniqueChairID, (uint)cannonID);
        // The main bullet uses bulletIDArry[0]; the loop below uses the remaining IDs.
        GameObject firedBulletGo = Spawn(uniqueChairID, (uint)cannonID, bulletIDArry[0], FishingUtility.GetTargetAngle(logicChairID, rot),getBulletRes.isLaser,getBulletRes.name);
        if (!string.IsNullOrEmpty(getBulletRes.music))
        {
            FishingUtility.PlayAudio(getBulletRes.music);
        }
        // The number of extra bullets is rounded up to an even count and split into two groups;
        // angle steps are 90 divided by (half that count + 1).
        int tmpNumFor = bulletIDNum - 1;
        tmpNumFor = tmpNumFor % 2 == 0 ? tmpNumFor : (tmpNumFor + 1);
        // Example: 3 bullets give 2 extras and a 45 degree step, so one extra uses
        // GetTargetAngle(135) and the other uses 90 - GetTargetAngle(45); with 4 bullets the step
        // is 30, giving 150, 120, and 90 - GetTargetAngle(30).
        float maxSpawnAngleDeviation = 90f / ((tmpNumFor / 2) + 1);
        // Extra bullet angles come from these fixed steps alone; the aimed rot is not part of
        // them.
        for (int i = 1; i < bulletIDNum; i++)
        {
            if (i <= tmpNumFor / 2)
            {
                Spawn(uniqueChairID, (uint)cannonID, bulletIDArry[i], FishingUtility.GetTargetAngle(logicChairID, 180 - (i * maxSpawnAngleDeviation)), getBulletRes.isLaser, getBulletRes.name);
            }
            else
            {
                Spawn(uniqueChairID, (uint)cannonID, bulletIDArry[i], 90 - FishingUtility.GetTargetAngle(logicChairID,(i - (tmpNumFor / 2)) * maxSpawnAngleDeviation), getBulletRes.isLaser, getBulletRes.name);
            }
        }
    }

    /// <summary>
    /// Caches the first Animator under the seat's model root on first use; ResetProcessBar sets it
    /// back to null.
    /// </summary>
    private void ModelAnimGet(ushort logicChairID)
    {
        if (modelGos[logicChairID].modelAnim2 == null)
        {
            modelGos[logicChairID].modelAnim2 = modelGos[logicChairID].modelView.RenderImage.modelRoot.GetComponentInChildren<Animator>();
        }
    }

    private void SwitchCannonAniState(ushort uniqueChairID, string aniName, bool isLoop, uint cannonID, string nextAniName = "")
    {
    }

    private void PlayAnimator(Animator animator, string stateName)
    {
        animator.Play(stateName);
    }

    /// <summary>
    /// 发射火苗
    /// </summary>
    /// <returns></returns>
    private GameObject Spawn(ushort uniqueChairID, uint cannonID, int bulletID, float rot, bool isLaser,string name)
    {
        // The muzzle's world position is taken through the FairyGUI stage camera into screen
        // space, then back into the main camera's world at depth spawnPointZ, so the bullet
        // appears at the muzzle on screen.
        Vector3 pointGoPos = modelGos[FishingUtility.GetLogicChairID(uniqueChairID, cannonID)].huluPointObj.displayObject.cachedTransform.position;
        Vector3 pointGoScrPos = StageCamera.main.WorldToScreenPoint(pointGoPos);
        Vector3 firedBulletPointGoWPos = Camera.main.ScreenToWorldPoint(new Vector3(pointGoScrPos.x, pointGoScrPos.y, spawnPointZ));
        // The pooled prefab's z rotation is rot - 90, so a bullet at rot 90 keeps its default
        // orientation.
        GameObject goObject = PrefabPoolingSystem.Spawn(name, true, firedBulletPointGoWPos, Quaternion.Euler(new Vector3(0, 0, rot - 90)));
        goObject.transform.SetParent(prefabStages);
        goObject.SetActive(true);
        // Laser bullets hit at once and are never added to BulletCount, so BulletFly finds nothing
        // to despawn for them.
        if (isLaser)
        {
            // GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
            // bottom-right, so corners 0 to 1 and 3 to 2 are the beam's two long edges, sampled at
            // 50 points each.
            goObject.GetComponent<RectTransform>().GetWorldCorners(fourCorners);
            fishBoxList.Clear();
            List<Vector3> linePts1 = GetLinePts(fourCorners[0], fourCorners[1]);
            linePts1.AddRange(GetLinePts(fourCorners[3], fourCorners[2]));
            for (int i = 0; i < linePts1.Count; i++)
            {
                foreach (FishProp tmpFp in FishingUtility.allScreenFishProps)
                {
                    for (int j = 0; j < tmpFp.fishBoxColliders.Length; j++)
                    {
                        // A live fish joins the hit list once, when any sample point falls in any
                        // of its box colliders, and its hit animation plays at that moment.
                        if (tmpFp.isAlive && !fishBoxList.Contains(tmpFp) && FishingUtility.IsHitFish(tmpFp.fishBoxColliders[j], linePts1[i], false))
                        {
                            fishBoxList.Add(tmpFp);
                            DetectTrigger.PlayHitStateAni(tmpFp, true);
                        }
                    }
                }
            }
            if (FishingUtility.GetGameGenre() == GameGenre.GATE)
            {
                FishingUtility.CheckGatePropSkill(fishBoxList);
            }
            // The catch request goes out with every fish the beam touched, after GATE rooms have
            // checked gate prop skills against the same list.
            FishingUtility.SendBulletCatchFishProto(fishBoxList, cannonID, bulletID);
            return goObject;
        }
        DespawnCore(uniqueChairID, cannonID, bulletID, rot, goObject);
        return goObject;

        
    }

    /// <summary>
    /// Registers a physical bullet under its ID in the seat and cannon's BulletCount and pushes it
    /// along its angle; the BulletCount entry for that seat and cannon must already exist.
    /// </summary>
    private void DespawnCore(ushort uniqueChairID, uint cannonID, int bulletID, float rot, GameObject goObject)
    {
        // For the player's own seat the shot count goes up by one; if the bullet ID is already
        // taken, the count goes down by one and the old entry is replaced, so a reused ID is not
        // counted twice.
        if (uniqueChairID == BulletCount.MyUniqueChairID)
        {
            Singleton<SingletonListMgr<BulletCount>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]).count++;
        }
        ushort logicChairID = FishingUtility.GetLogicChairID(uniqueChairID, cannonID);
        DetectTrigger dt = goObject.GetComponent<DetectTrigger>();
        dt.uniqueChairID = uniqueChairID;
        dt.bulletID = bulletID;
        dt.cannonID = cannonID;
        dt.isFollowing = (FiredBullets.followFishProp != null);
        // Logic chairs 0 and 1 are given the floor wall, and all other chairs the ceiling wall.
        dt.beforeFloorOrCeil = logicChairID <= 1 ? SurroundingWalls.floorWall : SurroundingWalls.ceilWall;
        BulletCount bulletCountInfo = Singleton<SingletonListMgr<BulletCount>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]);
        if (bulletCountInfo.bullets.ContainsKey(bulletID))
        {
            if (uniqueChairID == BulletCount.MyUniqueChairID)
            {
                Singleton<SingletonListMgr<BulletCount>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]).count--;
            }
            bulletCountInfo.bullets.Remove(bulletID);
        }
        bulletCountInfo.bullets.Add(bulletID, goObject);
        // The force has a magnitude of 1000 along the angle, so rot 90 gives (0, 1000, 0) and rot
        // 0 gives (1000, 0, 0).
        goObject.GetComponent<Rigidbody>().AddForce(10000 * 0.1f * Mathf.Cos((rot) * Mathf.Deg2Rad), 10000 * 0.1f * Mathf.Sin((rot) * Mathf.Deg2Rad), 0);

    }

    /// <summary>
    /// Returns 50 points from v1 toward v2, spaced at fifths of a fiftieth... at steps of
    /// distance/50 starting at v1 and stopping before v2; with a distance of 10 the step is 0.2 and
    /// the last point is 9.8 from v1.
    /// </summary>
    private List<Vector3> GetLinePts(Vector3 v1, Vector3 v2)
    {
        List<Vector3> list = new List<Vector3>();
        float distance = Vector3.Distance(v1, v2);
        Vector3 dir = v2 - v1;
        dir = dir.normalized;
        Ray ray = new Ray(v1, dir);
        for (int i = 0; i < 50; i++)
        {
            list.Add(ray.GetPoint(1f * i / 50f * distance));
        }
        return list;
    }

    private FiredBullets GetDetectTrigger(ushort logicChairID)
    {
        return modelGos[logicChairID].hulu.displayObject.cachedTransform.GetComponent<FiredBullets>();
    }


    /// <summary>
    /// 鱼被击中扣血
    /// </summary>
    private void ReceiveBulletCatchFish(CMD_S_BulletCatchFish resData)
    {
        // Damage and scores are applied before the bullet is removed, and skill ID -1 marks this
        // as a bullet hit rather than a skill hit.
        HitFish(resData.chair_id, (uint) resData.bulletInfoCatch.cannonId, resData.fishInfo, -1);
        BulletFly(resData.chair_id, resData.bulletInfoCatch.cannonId, resData.bulletInfoCatch.bullet_id);
    }

    private void BulletFly(ushort uniqueChairID,int cannonID, int bulletID)
    {
        BulletCount getBulletCountInfo = Singleton<SingletonListMgr<BulletCount>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]);
        // Nothing happens when the cannon has no BulletCount entry or the bullet ID is not
        // recorded, as with laser bullets or bullets already removed.
        if (getBulletCountInfo != null && getBulletCountInfo.bullets.ContainsKey(bulletID))
        {
            DetectTrigger detectTrigger = getBulletCountInfo.bullets[bulletID].GetComponent<DetectTrigger>();
            detectTrigger.Despawn();
            getBulletCountInfo.bullets.Remove(bulletID);
        }
    }

    #endregion

    #region other
    /// <summary>
    /// Adds the score for each caught fish to the stored score of the seat's first cannon owner and
    /// then updates the display the genre uses.
    /// </summary>
    private void HitSendToAnother(ushort uniqueChairID, uint cannonID, tagFishUidKind[] fishInfos)
    {
        CannonProp crtCannonProp = FishingUtility.GetCannonProps(uniqueChairID)[0];
        if (crtCannonProp != null)//断线重连猜歌跳到catch了
        {
            for (int i = 0; i < fishInfos.Length; i++)
            {
                // In GOLD rooms scores are added only in HDCY and LYDB; QUICKMATCH and DAILYMATCH
                // never add here; every other genre adds.
                if (FishingUtility.GetGameGenre() == GameGenre.GOLD)
                {
                    if (FishingUtility.Is_HDCY_LYDB_GameGenre())
                    {
                        FishingUtility.GetUserComeOrMatch(crtCannonProp.userID).userCome.UserInfoHead.UserScoreInfo.Score += fishInfos[i].fish_score;

                    }
                }
                else if (FishingUtility.GetGameGenre() != GameGenre.QUICKMATCH
                    && FishingUtility.GetGameGenre() != GameGenre.DAILYMATCH)
                {
                    FishingUtility.GetUserComeOrMatch(crtCannonProp.userID).userCome.UserInfoHead.UserScoreInfo.Score += fishInfos[i].fish_score;
                }
            }
            if (FishingUtility.GetGameGenre() == GameGenre.GOLD || FishingUtility.GetGameGenre() == GameGenre.GATE)
            {
                RefreshGoldInfo(uniqueChairID, FishingUtility.GetUserComeOrMatch(crtCannonProp.userID).userCome.UserInfoHead.UserScoreInfo.Score);
            }
            else if (FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH)
            {
                // In DAILYMATCH only fish with a positive score add leaves and show a popup at the
                // fish; for example, scores 5 and 0 add 5 and show one popup.
                for (int i = 0; i < fishInfos.Length; i++)
                {
                    if (fishInfos[i].fish_score>0)
                    {
                        dailyMatchLeafNum += (uint)fishInfos[i].fish_score;
                        FishProp fishProp = Singleton<SingletonListMgr<FishProp>>.Instance.GetItem(fishInfos[i].fish_uid.ToString());
                        if (fishProp!=null)
                        {
                            UIManager.Instance.ShowUIForms(new AddNum(), AddNumType.common_2, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(258).msg, fishInfos[i].fish_score), (Vector2)FishingUtility.GetFGuiScreenPos(GetCrtGameObjectAccurateValue(fishProp.fishGo)));
                        }
                        
                    }
                }
                awardLeafNumText.text = dailyMatchLeafNum.ToString();
            }
        }
    }
    /// <summary>
    /// 16. 用户更新炮台配置
    /// </summary>
    /// <param name="resData"></param>
    private void ReceiveUserCannonCfg(CMD_S_UserCannonCfg resData)
    {
        // A config with zero cannons is only logged; it is still stored and the cannon change
        // request still runs.
        if (resData.CannonCount == 0)
        {
            Debug.Log("亲，请点击下大厅的炮台按钮获取一个炮台吧~（客户端需注意IP与web urlTitle对应）");
        }
        Singleton<CMD_S_UserCannonCfg>.SetValue(resData);
        RequestHandlerToChangeCannon();
    }

    /// <summary>
    /// 18. 炮台变化通知
    /// </summary>
    /// <param name="resData"></param>
    private void ReceiveChangeGun(CMD_S_ChangeGun resData)
    {
        // The new gun value is written to the cannon record before OnChangeGun runs, so that
        // handler sees the updated value.
        FishingUtility.GetCannonProp(resData.chair_id, (uint) resData.cannonId).gunValue = resData.gun_value;
        OnChangeGun(resData.chair_id, (uint)resData.cannonId, resData.gun_value);
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="resData"></param>
    private void ReceiveUseSkill(CMD_S_UseSkill resData)
    {
        // The order is: hit animation on every fish, skill banner and sound, cast effect,
        // energy-based bullet update, then the seat's first cannon plays its Dazhao action.
        FishToSkillLifeAni();
        AssignSkillRefreshType(resData.chair_id,resData.SkillId);
        SkillCastEffect(resData);
        ModifyBulletNumAccordingToPromptReach(resData.chair_id, resData.cannon_energy, 0);
        SwitchCannonAni(resData.chair_id, LoadTables.GetInstance().GetValue<CannonResTable>((int)FishingUtility.GetCannonProps(resData.chair_id)[0].cannonID).CMActDazhao, true, FishingUtility.GetCannonProps(resData.chair_id)[0].cannonID, string.Empty);
    }
    /// <summary>
    /// 鱼类寿命动画
    /// </summary>
    private void FishToSkillLifeAni()
    {
        // Plays the hit-state animation on every fish currently on screen.
        for (int i = 0; i < FishingUtility.allScreenFishProps.Count; i++)
        {
            DetectTrigger.PlayHitStateAni(FishingUtility.allScreenFishProps[i], true);
        }
    }

    private void AssignSkillRefreshType(ushort uniqueChairID, int skillID)
    {
        SkillTable getSkillTable = LoadTables.GetInstance().GetValue<SkillTable>(skillID);
        SetSpecialProcessBarValue(uniqueChairID, getSkillTable);
    }

    private GameObject ClearCannonEffect(ushort uniqueChairID,uint cannonID, string resID, BatteryEffectType type)
    {
        return null;
    }
    /// <summary>
    /// Effects are stored by the seat's huluParent object, so this removes only the effects of the
    /// given type on that seat's cannon.
    /// </summary>
    private void ClearCannonEffect(ushort uniqueChairID, uint cannonID, BatteryEffectType type)
    {
        ushort logicChairID = FishingUtility.GetLogicChairID(uniqueChairID, cannonID);
        if (uniqueChairID >= 0 && uniqueChairID < modelGos.Length && cannonEffectPropDict.ContainsKey(modelGos[logicChairID].huluParent))
        {
            List<CannonEffectProp> cannonEffectPropList = cannonEffectPropDict[modelGos[logicChairID].huluParent];
            // The loop runs backward so RemoveAt does not shift entries that have not been checked
            // yet.
            for (int i = cannonEffectPropList.Count - 1; i >= 0; i--)
            {
                if (cannonEffectPropList[i].type == type)
                {
                    // All effects of the given type on this cannon are destroyed and taken out of
                    // the list. The cannon's entry is removed once no effects remain.
                    Destroy(cannonEffectPropList[i].go);
                    cannonEffectPropList.RemoveAt(i);
                }
            }
            if (cannonEffectPropList.Count == 0)
            {
                cannonEffectPropDict.Remove(modelGos[logicChairID].huluParent);
            }
        }
    }

    /// <summary>
    /// Stores the shown skill banner, plays its t0 transition and plays the skill's sound;
    /// SkillClear hides the banners later.
    /// </summary>
    private void SetSpecialProcessBarValue(ushort uniqueChairID,SkillTable skillTable)
    {
        crtSkillShowCom = contentPane.GetChild(skillTable.sfShowID).asCom;
        crtSkillShowCom.visible = true;
        crtSkillShowCom.GetTransition("t0").Play();
        FishingUtility.PlayAudio(skillTable.WaSound);
    }

    private void SkillCastEffect(CMD_S_UseSkill resData)
    {
        SkillTable getSkillTable = LoadTables.GetInstance().GetValue<SkillTable>(resData.SkillId);
        // A black hole effect is reset to unit scale and parented under skillEffectParent; any
        // other effect spawns with identity rotation and stays where the pool places it.
        if (getSkillTable.HasEffect(SkillEffect.BLACK_HOLE))
        {
            GameObject skillGo = PrefabPoolingSystem.Spawn(getSkillTable.sfEffectID, true, PrefabPoolingSystem.GO_DEFAULT_POS, Quaternion.Euler(Vector3.zero));
            skillGo.transform.localScale = Vector3.one;
            skillGo.transform.SetParent(skillEffectParent);
            skillGo.SetActive(true);
            FishingUtility.PlayAudio(getSkillTable.SkillMusic);
        }
        else
        {
            GameObject skillGo = PrefabPoolingSystem.Spawn(getSkillTable.sfEffectID, true, PrefabPoolingSystem.GO_DEFAULT_POS, Quaternion.identity);
            skillGo.SetActive(true);
            FishingUtility.PlayAudio(getSkillTable.SkillMusic);
        }
    }

    /// <summary>
    /// Spawns a pooled FairyGUI effect; with autoRemove on, the object gets an auto-despawn timer
    /// taken from Effect2DPropTable and is activated.
    /// </summary>
    private PoolableFguiObjData SpawnFGuiObj(string resID, GComponent parent, Vector3 fguiPos, Vector3 euler, bool autoRemove = true,int staticID = -1)
    {
        PoolableFguiObjData poolableFguiObjData = FguiObjPoolingSystem.Spawn(resID, parent, fguiPos, euler,-1);
        if (autoRemove)
        {
            // The FguiObjAutoDespawn component is added only once per pooled object and reused on
            // later spawns, with its data and duration set again each time.
            if (poolableFguiObjData.autoRemove == null)
            {
                poolableFguiObjData.autoRemove = poolableFguiObjData.go.AddComponent<FguiObjAutoDespawn>();
            }
            poolableFguiObjData.autoRemove.data = poolableFguiObjData;
            poolableFguiObjData.autoRemove.duration = Effect2DPropTable.GetByResName(resID).duration;
            // Only the autoRemove branch activates the object, so a caller that passes false must
            // activate it itself.
            poolableFguiObjData.go.SetActive(true);
        }
        return poolableFguiObjData;
    }

    /// <summary>
    /// 鱼群、boss
    /// </summary>
    /// <param name="resData"></param>
    private void ReceiveSkillCatchFish(CMD_S_SkillCatchFish resData)
    {
        // Skill catches go through the same HitFish path as bullet catches, but carry the skill ID
        // instead of -1.
        HitFish(resData.chair_id,(uint)resData.cannonId, resData.fishInfo, resData.SkillId);
    }

    /// <summary>
    /// Scores are updated in HitSendToAnother before ToMyPlayerHitMsgHandler changes blood and
    /// handles kills.
    /// </summary>
    private void HitFish(ushort uniqueChairID, uint cannonID, tagFishUidKind[] fishInfos,int skillID = -1)
    {
        
            HitSendToAnother(uniqueChairID, cannonID, fishInfos);
        
        ToMyPlayerHitMsgHandler(uniqueChairID, cannonID, fishInfos, skillID);
    }

    private void ToMyPlayerHitMsgHandler(ushort uniqueChairID, uint cannonID, tagFishUidKind[] fishInfos, int skillID = -1)
    {
        // Returns early when the enter-room record under key 1 is missing, so nothing here runs
        // after the room has been left.
        if (Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1) == null)
        {
            return;//防止受击回包时候已经退出游戏报空
        }
        CannonProp crtCannonProp = FishingUtility.GetCannonProp(uniqueChairID, cannonID);
        ushort logicChairID = FishingUtility.GetLogicChairID(uniqueChairID, cannonID);
        for (int i = 0; i < fishInfos.Length; i++)
        {
            FishProp fishProp = Singleton<SingletonListMgr<FishProp>>.Instance.GetItem(fishInfos[i].fish_uid.ToString());
            if (fishProp != null)//断线重连猜歌跳到catch了
            {
                if (uniqueChairID == BulletCount.MyUniqueChairID && IsLvStart())
                {
                    UnityEngine.Debug.Log("HitFish fishProp.curBlood: " + fishProp.curBlood + " ,fishInfo.Blood: " + fishInfos[i].Blood + " ,fishInfo.MaxWeaponType: " + fishInfos[i].MaxWeaponType() + " ,ID: " + fishProp.ID + " ,fishKindID: " + fishProp.fishKindID);
                    // The damage number is worked out from curBlood before RefreshBlood overwrites
                    // it; for example, curBlood 100 and a new Blood of 70 show 30.
                    ShowBloodChaCom(fishProp.curBlood - fishInfos[i].Blood, fishInfos[i].MaxWeaponType(), GetCrtGameObjectAccurateValue(fishProp.fishGo));
                }
                fishProp.RefreshBlood(fishInfos[i].Blood, fishInfos[i].BloodAll);
                
            }
            // A death is handled even when the fish has no local FishProp; special gold is shown
            // only in GOLD rooms where IsLvStart is true.
            if (fishInfos[i].fishDie)
            {
                if (FishingUtility.GetGameGenre() == GameGenre.GOLD && IsLvStart())
                {
                    ShowSpFishGold(fishInfos[i], uniqueChairID, cannonID);
                }
                KillHandlerGold(fishInfos[i], uniqueChairID == BulletCount.MyUniqueChairID, skillID);
            }
        }
    }
    #endregion
}
