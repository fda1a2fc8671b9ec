/*
 * Handles the visual and bookkeeping side of fish deaths and the per-seat cannon display for the
 * fishing battle screen. A death result goes through RelativeFishResultData, which stops the
 * fish's movement tween through PreHandleFishDieOrMoveEnd. HandleFishDieOrMoveOut then plays a
 * death animation, a spin-and-shrink or a black-hole pull, and fishDieOrMoveTweenComplete finally
 * unregisters the fish container and returns it to its pool. Coin rewards flow from
 * ShowNomalDeathEffect through ShowMetalEffect and MetalAnimCompleteHandling into a per-seat score
 * queue that CreateMetalTweenCallback shows one number at a time. Cannon state is built by
 * RefreshGameStatusData and InitCannonProp, and CannonStatusRefresh shows gold per game genre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Collections;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

/// <summary>
/// 捕鱼战斗界面
/// </summary>
public partial class FishingBattleUI : BaseUIForm
{
    #region newScene23

    
    /// <summary>
    /// 飘字
    /// </summary>
    /// <param name="efType"></param>
    private void ShowEffectText(int val, int efType, Vector3 worldPos)
    {
        // Floating texts are pooled per efType, so a queue is created the first time each type is
        // seen.
        if (!floatTextPool.ContainsKey(efType))
        {
            floatTextPool.Add(efType, new Queue<GTextField>());
        }

        // A pooled field is reused only for the efType it was created for, so it keeps the font
        // settings of that type.
        GTextField text;
        if (floatTextPool[efType].Count > 0)
        {
            text = floatTextPool[efType].Dequeue();
        }
        else
        {
            // Font size and color are applied only when a field is first created, taken from the
            // weaponTextFontConfig entry indexed by efType.
            text = new GTextField();
            WeaponTextFont weaponTextFont = tagFishUidKind.weaponTextFontConfig[efType];
            text.textFormat = new TextFormat() { size = weaponTextFont.size, color = new Color(weaponTextFont.r, weaponTextFont.g, weaponTextFont.b),letterSpacing = 2 };
        }

        // A value of zero or less shows no number, only the label when efType is positive.
        string value = val > 0 ? val.ToString() : string.Empty;
        if (efType > 0)
        {
            // The label comes from the string table at an id offset by efType, so efType 1 reads
            // id 444 and efType 3 reads id 446.
            text.text = LoadTables.GetInstance().GetValue<Game_StringTable>(444 + efType - 1).msg + " " + value;
        }
        else
        {
            text.text = value;
        }
        CurViewport2.AddChild(text);
        text.position = FishingUtility.GetFGuiScreenPos(worldPos);
        // FairyGUI y grows downward, so subtracting from y moves the text up. It drifts 50–70 px
        // right and 50–70 px up over 0.5 s, with each axis randomised separately.
        text.TweenMove(new Vector2((text.position.x + 50 + 20 * Random.value), text.position.y - (50 + 20 * Random.value)), 0.5f).OnComplete(delegate ()
        {
            text.RemoveIt();
            // The field is detached from the viewport before it goes back to its efType queue, so
            // the next Dequeue can add it again.
            floatTextPool[efType].Enqueue(text);
        });
    }


    /// <summary>
    /// 刷新枪对象
    /// </summary>
    /// <param name="num"></param>
    /// <param name="effType"></param>
    /// <param name="worldPos"></param>
    private void ShowEffect(int val, int effType, Vector3 worldPos)
    {
        // Going through screen space and back places the effect at the same screen point but on
        // the fixed PrefabPoolingSystem.FIXED_Z depth plane, whatever the fish's depth.
        Vector3 tmpPos = Camera.main.WorldToScreenPoint(worldPos);
        Vector3 posDefault = Camera.main.ScreenToWorldPoint(new Vector3(tmpPos.x, tmpPos.y, PrefabPoolingSystem.FIXED_Z));

        // The prefab name is built from effType, so effType 2 spawns the pooled "hit02" object.
        GameObject effObj = PrefabPoolingSystem.Spawn("hit0" + effType, true, posDefault);
        Transform effT = effObj.transform;
        effObj.SetActive(true);
        effT.SetParent(m_TransBulletCapacity);
        effT.localScale = effectScale;
        var value = val > 0 ? val.ToString() : string.Empty;
        // The first child must carry the TextMesh and MeshRenderer used for the number and its
        // fade.
        effT.GetChild(0).GetComponent<TextMesh>().text = value;

        float alpha = 1;
        SpriteRenderer sr = null;
        MeshRenderer mr = effT.GetChild(0).GetComponent<MeshRenderer>();
        // Alpha is reset to 1 because a pooled instance may still hold the faded value from its
        // previous use.
        mr.material.SetFloat("_Alpha",alpha);
        // The sprite is optional and handled only when a second child exists; sr stays null
        // otherwise, and SetEffColor then skips it.
        if (effT.childCount > 1)
        {
            sr = effT.GetChild(1).GetComponent<SpriteRenderer>();
            Color tmpColor = sr.material.color;
            tmpColor.a = alpha;
            sr.material.color = tmpColor;
        }

        // The effect drifts 2–3 world units right and up over 0.5 s and is despawned back to the
        // pool when the move ends.
        effT.DOMove(new Vector3(effT.position.x + 2 + 1 * Random.value, effT.position.y + 2 + 1 * Random.value, effT.position.z), 0.5f).
            OnComplete(delegate ()
            {
                PrefabPoolingSystem.Despawn(effObj);
            });

        // The local alpha is tweened from 1 to 0 over 0.2 s after a 0.3 s delay, so the fade ends
        // together with the 0.5 s move. Each update pushes the current value to the renderers
        // through SetEffColor.
        DOTween.To(() => alpha, x => alpha = x, 0, 0.2f).SetDelay(0.3f).OnUpdate((delegate() { SetEffColor(effT, alpha, mr, sr); }));
    }

    /// <summary>
    /// Applies alpha through the mesh's "_Alpha" shader property and, when a sprite renderer is
    /// given, to the sprite material.
    /// </summary>
    private void SetEffColor(Transform effT, float alpha, MeshRenderer mr, SpriteRenderer sr = null)
    {
        mr.material.SetFloat("_Alpha",alpha);

        if (sr != null)
        {
            // RGB is taken from the renderer's color and only the alpha changes before it is
            // written to the material.
            Color tmpColor = sr.color;
            tmpColor.a = alpha;
            sr.material.color = tmpColor;
        }
    }

    /// <summary>
    /// 是否可处理鱼结果消息
    /// </summary>
    /// <returns></returns>
    private bool CanRelativeFishResultData()
    {
        UIManager uiManager = UIManager.Instance;

        // Death results are only applied while none of these overlay panels is open and isSettling
        // is false.
        return !uiManager.IsShowUIForm("BattleSettlement") && !uiManager.IsShowUIForm("TipsBox") &&
               !uiManager.IsShowUIForm("HelpGameUI") && !uiManager.IsShowUIForm("ExitMatchResultPanel") &&
               !uiManager.IsShowUIForm("FishList") && !uiManager.IsShowUIForm("OtherRoleMessag") && !isSettling;
    }

    /// <summary>
    /// 鱼死亡
    /// </summary>
    private void RelativeFishResultData(tagFishUidKind fishKind, bool isCurBossFishBoom, int skillID = -1)
    {
        // A fish that is no longer registered has already been removed, so a late or repeated
        // result for the same uid does nothing.
        var fishPropItem = SingletonListMgr<FishProp>.Instance.GetItem(fishKind.fish_uid.ToString());
        if (fishPropItem == null)
        {
            return;
        }

        if (FishingUtility.GetGameGenre() == GameGenre.GATE)
        {
            // Only these two gate sub-types count kills toward wave progression, and the count is
            // taken before any animation starts.
            if (gateSubType == GateSubType.QCSF || gateSubType == GateSubType.GUILD_COPY)
            {
                gateFishKilled++;
                CheckGateNextWave();
            }
        }


        var fishProp = fishPropItem.fishGo;
        // The fish container is the parent of fishGo. Its movement tween is stopped first so the
        // death animation is not fought by the swim path.
        PreHandleFishDieOrMoveEnd(fishPropItem.fishGo.transform.parent.gameObject, fishKind.fish_uid);
        var fishTable = LoadTables.GetInstance().GetValue<FishTable>((int) fishKind.fish_kind_id);
        // Without a skill id the default table is used, whose skillID of -1 sends the fish down
        // the normal death branch.
        SkillTable skillTable = skillID != -1 ? LoadTables.GetInstance().GetValue<SkillTable>(skillID) : SkillTable.asDefault;

        // Only a real skill with the BLACK_HOLE effect pulls the fish toward the centre; every
        // other case animates the death in place.
        if (skillTable.skillID == -1 || !skillTable.HasEffect(SkillEffect.BLACK_HOLE))
        {
            HandleFishDieOrMoveOut(fishPropItem, fishTable);
        }
        else
        {
            // The target keeps the fish's own z, so the fish is pulled toward x = 0, y = 0 on its
            // current depth plane.
            var targetPos = new Vector3(0, 0, fishProp.transform.position.z);
            // Duration grows with depth, for example z = -150 gives 150 / 100 * 2 = 3 seconds.
            float duration = (Math.Abs(targetPos.z) / 100f) * 2f;
            //特效长度
            float effectLen = skillTable.skillID != -1 ? Math.Min(duration, Effect2DPropTable.GetByResName(skillTable.sfEffectID).duration) : duration;
            // In this branch skillID is never -1, so the pull time is the shorter of the depth
            // time and the effect's duration. Half a second is then taken off, so a 3 s effect
            // gives a 2.5 s pull.
            effectLen = effectLen - 0.5f;
            // The fish follows the path while shrinking to 0.2 scale over the same time, and the
            // normal death handling runs only once it arrives.
            fishProp.transform.DOPath(new Vector3[] { targetPos }, effectLen, PathType.CatmullRom, PathMode.Full3D, TIME_WARNING_START).SetLookAt(0.001f, f.FISH_LOOK_AT).OnComplete(delegate () { HandleFishDieOrMoveOut(fishPropItem, fishTable); });
            fishProp.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), effectLen);
        }

        // The death sound plays only for bosses or when the current boss-fish explosion flag is
        // set.
        if (fishTable.fishtype == FishType.BOSS || isCurBossFishBoom)
        {
            FishingUtility.PlayAudio(fishTable.diedMusic);
        }

        // A fish that brought its own entry music restores the regular background music when it
        // dies.
        if (fishTable.EnterBGM != null)
        {
            ResumeBGM();
        }

        //乾线躲藏处理怪物死亡相关逻辑
        if (FishingUtility.GetGameGenre() == GameGenre.GATE)
        {
            if (gateSubType == GateSubType.QCSF)
            {
                gt.Killed(fishKind.fish_kind_id);
            }

            //大怪吃AI怪随机出怪逻辑
            if (isRandomCrowdActive == false && summonerCrowdArrayIDs.ContainsKey(fishKind.fish_uid))
            {
                // The flag blocks a second summoner death from starting another random crowd until
                // the trace-duration timer below clears it.
                isRandomCrowdActive = true;
                timerAxisSpawnTimes.Clear();
                // The scene-switch message is pushed into the same queue as server protocol
                // messages, so it is handled as if the server had sent it.
                Network.fishProtoQueue.Enqueue(new MDM_GF_GAME_SUB_S_SWITCH_SCENE());

                //仅在当前波触发新的随机怪物波次
                var randomFishCrowTableID = summonerCrowdArrayIDs[fishKind.fish_uid];
                var fishCrowdArrayTable = LoadTables.GetInstance().GetValue<FishCrowdArrayTable>(randomFishCrowTableID);
                // Random.Range with int bounds excludes the maximum, so the index always falls
                // within TCrowdType.
                var randomIndex = (uint)UnityEngine.Random.Range(0, fishCrowdArrayTable.TCrowdType.Count);
                //波次类型ID 1 = 普通 2 = BOSS
                var randomCrowdType = fishCrowdArrayTable.TCrowdType[(int)randomIndex];
                var dict = LoadTables.GetInstance().GetDict<FishCrowdConfigTable>();
                var fishCrowdConfigTables = new List<FishCrowdConfigTable>();
                // Every FishCrowdConfigTable row of the chosen type becomes a candidate; one is
                // picked at random below.
                foreach (var pair in dict)
                {
                    if (((FishCrowdConfigTable)pair.Value).Type == randomCrowdType)
                    {
                        fishCrowdConfigTables.Add(pair.Value as FishCrowdConfigTable);
                    }
                }
                var randomArrayIndex = (uint)UnityEngine.Random.Range(0, fishCrowdConfigTables.Count);
                //鱼阵表
                var fishCrowdConfigTable = fishCrowdConfigTables[(int)randomArrayIndex];
                var crowelInfoTable = LoadTables.GetInstance().GetValue<CrowdInfoTable>(fishCrowdConfigTable.FishCrowdId);
                // The crowd notification is built on the client from table data rather than
                // received from the server.
                MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF minCrowdTraceNTF = new MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF()
                {
                    trace_id = (uint)UnityEngine.Random.Range(fishCrowdConfigTable.traceIDStart, fishCrowdConfigTable.traceIDEnd),
                    fishCrowdID = (uint)fishCrowdConfigTable.FishCrowdId,
                    fish_count = (uint)crowelInfoTable.fishKindIDs.Count,
                };

                minCrowdTraceNTF.crowdFishInfos = new CrowdFishInfo[minCrowdTraceNTF.fish_count];
                for (int i = 0; i < minCrowdTraceNTF.fish_count; i++)
                {
                    CrowdFishInfo item = new CrowdFishInfo();
                    // Client-made uids count up from clientFishUid, so each fish in the group gets
                    // a new id.
                    item.fish_uid = ++clientFishUid;
                    // Each fish's blood is its kind's PVE value, taken in the same order as the
                    // crowd's fish kind ids.
                    item.Blood = LoadTables.GetInstance().GetValue<FishTable>((int)crowelInfoTable.fishKindIDs[i]).PVEBlood;
                    minCrowdTraceNTF.crowdFishInfos[i] = item;
                }

                // The crowd notification is queued 1.2 s later, after the scene-switch message, so
                // the two are processed in that order.
                FairyGUI.Timers.inst.Add(1.2f, 1, delegate (object param) { Network.fishProtoQueue.Enqueue(minCrowdTraceNTF); });

                TraceTable traceTable = LoadTables.GetInstance().GetValue<TraceTable>((int)minCrowdTraceNTF.trace_id);
                // The lock is released after the chosen trace's duration, when the random crowd
                // has had time to run its path.
                FairyGUI.Timers.inst.Add(traceTable.duration, 1, delegate (object param)
                {
                    isRandomCrowdActive = false;
                });
            }
        }
    }

    /// <summary>
    /// 如果当前波怪死完了 这里会切换到下一波
    /// </summary>
    void CheckGateNextWave()
    {
        Debug.Log("CheckGateNextWave gateFishKilled: " + gateFishKilled + " ,curWaveNeedKill: " + curWaveNeedKill + " curGateWave: " + curGateWave + " ,qcsfLayer: " + qcsfLayer);
        // Exact equality: the wave advances only on the kill that reaches curWaveNeedKill, and only
        // while curGateWave is below the last wave waveCount.
        if (gateFishKilled == curWaveNeedKill &&
            curGateWave < waveCount)
        {
            Debug.Log("<color=#FFFF00>--- play next wave ani</color>");
            // Counters and timerAxisSpawnTimes are reset before the title plays, so kills in the
            // new wave start from zero.
            gateFishKilled = 0;
            curGateWave++;
            timerAxisSpawnTimes.Clear();
            gateTimerCount = 0;
            PlayBGLoopMusic();
            PlayChapterTitle();
        }
    }
    
    /// <summary>
    /// 处理鱼死亡或者离场
    /// </summary>
    /// <param name="fishProp"></param>
    /// <param name="fishTable"></param>
    private void HandleFishDieOrMoveOut(FishProp fishProp, FishTable fishTable)
    {
        // Fish resources with a DeathState use that animator state and get notified when it ends.
        // The others get a tween-driven spin and shrink.
        var resDeathState = LoadTables.GetInstance().GetValue<FishResPropTable>(fishTable.resource3DID).DeathState;
        if (resDeathState != null)
        {
            // The detector component is added once per fish object and reused on later deaths of
            // the same pooled object.
            if (fishProp.fishGo.GetComponent<DetectFishStateAniPlayEnd>() == null)
            {
                fishProp.fishGo.AddComponent<DetectFishStateAniPlayEnd>();
            }

            var detectFishStateAni = fishProp.fishGo.GetComponent<DetectFishStateAniPlayEnd>();
            detectFishStateAni.fishProp = fishProp;
            // Both the detector path and the tween path end in fishDieOrMoveTweenComplete, which
            // returns the container to its pool.
            detectFishStateAni.unityAction = fishDieOrMoveTweenComplete;
            detectFishStateAni.StartDetect(resDeathState);
        }
        else
        {
            // The three 0.3 s rotations run one after another, turning the fish 180°, back to 360°
            // and to 180° again, 0.9 s in total.
            var s = DOTween.Sequence();
            var fishTransform = fishProp.fishGo.transform;
            var fishNeedTime = 0.3f;
            s.Append(fishTransform.DORotate(new Vector3(0, 180, 0), fishNeedTime));
            s.Append(fishTransform.DORotate(new Vector3(0, 360, 0), fishNeedTime));
            s.Append(fishTransform.DORotate(new Vector3(0, 180, 0), fishNeedTime));

            // The shrink is inserted at time 0, so it runs alongside the rotations over the same
            // 0.9 s. Insert returns the sequence, so the 0.2 s delay and the completion apply to
            // the whole sequence, which finishes after about 1.1 s.
            s.Insert(0, fishTransform.DOScale(0.2f, 3 * fishNeedTime)).SetDelay(0.2f)
                .OnComplete(delegate () { fishDieOrMoveTweenComplete(fishProp); });
        }
    }

    /// <summary>
    /// fish die or move out
    /// </summary>
    /// <param name="fishPropItem"></param>
    public static void PreHandleFishDieOrMoveEnd(GameObject fishContainer, uint fish_uid)
    {
        ProtoListener.FishAliveForeverLog("PreHandleFishDieOrMoveEnd fish_uid: " + fish_uid);
        // The fish is looked up again by uid, so it must still be registered when this runs;
        // RelativeFishResultData checks that before calling.
        var fishProp = SingletonListMgr<FishProp>.Instance.GetItem(fish_uid.ToString());
        fishProp.RelativeHandler();
        // A bullet-follow target that is dying is cleared so bullets stop tracking it.
        if (FiredBullets.followFishProp == fishProp)
        {
            FiredBullets.followFishProp = null;
        }

        //强制把fish的tween全部暂停
        if (ProtoListener.fishTweenersDict.ContainsKey(fishContainer))
        {
            ProtoListener.FishAliveForeverLog("fish tween pause&&kill, fish_uid: " + fish_uid);
            // The container's tween is only paused and killed here; its entry in fishTweenersDict
            // is removed later in fishDieOrMoveTweenComplete.
            ProtoListener.fishTweenersDict[fishContainer].Pause();
            ProtoListener.fishTweenersDict[fishContainer].Kill();
        }
    }

    /// <summary>
    /// 鱼离场的Animator动画执行后的回调
    /// fish die or move out
    /// </summary>
    /// <param name="animatorCompleteCallBackData">The fish prop item.</param>
    public static void fishDieOrMoveTweenComplete(FishProp animatorCompleteCallBackData)
    {
        ProtoListener.FishAliveForeverLog("fishDieOrMoveTweenComplete, fish_uid: " + animatorCompleteCallBackData.ID);
        // The resource id picks which pool queue the container goes back to.
        var res3DID = LoadTables.GetInstance().GetValue<FishTable>((int)animatorCompleteCallBackData.fishKindID).resource3DID;
        var fishContainer = animatorCompleteCallBackData.fishGo.transform.parent.gameObject;
        // The container is parked off-screen and deactivated so a pooled fish is never seen or
        // tested for visibility while it waits.
        fishContainer.transform.position = HIDE_POS;
        fishContainer.SetActive(false);
        //隐藏后不需要再检查
        animatorCompleteCallBackData.checkRendering.isInView = false;
        ProtoListener.FishAliveForeverLog("SingletonListMgr<FishProp> Remove fishProp.ID: " + animatorCompleteCallBackData.ID);
        // Removing the uid from the registry is what makes later results for this fish return
        // early in RelativeFishResultData.
        SingletonListMgr<FishProp>.Instance.Remove(animatorCompleteCallBackData.ID);
        FishingUtility.allScreenFishProps.Remove(animatorCompleteCallBackData);
        ProtoListener.FishAliveForeverLog("a fishTweenersDict.Remove " + fishContainer.name);
        ProtoListener.fishTweenersDict.Remove(fishContainer);
        // The cacheCrowds queue for res3DID must already exist; containers are pooled per 3D
        // resource so they can be reused for fish using the same model.
        ProtoListener.cacheCrowds[res3DID].Enqueue(fishContainer);
    }

    /// <summary>
    /// 普通的死亡显示特效
    /// </summary>
    /// <param name="goldMsg"></param>
    /// <param name="isCurBossFishBoom"></param>
    private bool ShowNomalDeathEffect(tagFishUidKind fishResult, ushort uChairID, uint cannonID)
    {
        // A missing fish returns true, the same result as when no award effect is shown.
        var fishPropItem = SingletonListMgr<FishProp>.Instance.GetItem(fishResult.fish_uid.ToString());
        if (fishPropItem != null)
        {
            var fishTable = LoadTables.GetInstance().GetValue<FishTable>((int)fishResult.fish_kind_id);
            // The award tier is chosen from the fish's score and gives the coin counts, an
            // optional effect name and its sound.
            GoldAward goldAwardItem = fishTable.GetGoldAward((int)fishResult.fish_score);

            //金币和元宝效果以及金币元宝数量
            ShowMetalEffect(goldAwardItem.smallGoldCount, fishPropItem.fishGo, uChairID, cannonID, 0.8f,
                fishResult.fish_score, goldAwardItem.smallGoldCount > 0);
            // The last flag goes to the small-coin batch when it has any coins, otherwise to the
            // big-coin batch. Small coins use size 0.8 and big ones 1.2.
            ShowMetalEffect(goldAwardItem.bigGoldCount, fishPropItem.fishGo, uChairID, cannonID, 1.2f,
                fishResult.fish_score, goldAwardItem.smallGoldCount == 0);

            // The award effect is spawned at the position from GetCannonNamePos for the scoring
            // seat.
            if (goldAwardItem.effectName != string.Empty)
            {
                var effectPos = GetCannonNamePos(uChairID, cannonID);
                var effectGo = PrefabPoolingSystem.Spawn(goldAwardItem.effectName, true, effectPos);
                effectGo.SetActive(true);
                var node = effectGo.transform.GetChild(0).GetChild(0);
                // Only the first direct child named "sz_jb" under the effect's first grandchild
                // gets the score to display.
                for (var i = 0; i < node.childCount; i++)
                {
                    if (node.GetChild(i).name == "sz_jb")
                    {
                        node.GetChild(i).gameObject.GetComponent<ShowGoldNumber>().Play((int)fishResult.fish_score);
                        break;
                    }
                }
                FishingUtility.PlayAudio(goldAwardItem.goldAudio);
            }

            // Returns true when no award effect was shown, and false after one was played.
            return goldAwardItem.effectName == string.Empty;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 计算显示特效的本地坐标
    /// </summary>
    /// <param name="uChairID"></param>
    /// <returns></returns>
    private Vector2 GetPosWithChairID(ushort uChairID, uint cannonID)
    {
        // Seat indexes are logic chair ids, derived from the chair and cannon pair, not raw chair
        // ids.
        var logicChairID = FishingUtility.GetLogicChairID(uChairID, cannonID);
        var cannonLocalPos = paoComponent[logicChairID].LocalToRoot(Vector2.zero, GRoot.inst);
        // Logic ids 0 and 1 offset the point by minus the cannon height, other seats by plus it.
        var flagP = logicChairID <= 1 ? -1 : 1;
        // The local player's seat uses the screen point of the world origin; other seats use the
        // cannon's root position moved half its width across and one hulu height up or down.
        var cachePosVector2 = uChairID == BulletCount.MyUniqueChairID ? (Vector2)FishingUtility.GetFGuiScreenPos(Vector3.zero) : cannonLocalPos + new Vector2(paoComponent[logicChairID].width / 2, flagP * fishCannons[logicChairID].hulu.height);
        return cachePosVector2;
    }

    /// <summary>  
    /// 显示获得元宝/金币
    /// </summary>
    /// <param name="willCreatedCount">创建的Icon数量.</param>
    /// <param name="fishObj">The fish object.</param>
    /// <param name="uChairID">椅子ID.</param>
    /// <param name="isInitialAnimNum">actualNum >= 5 or 10 (默认5)</param>
    private void ShowMetalEffect(int willCreatedCount, GameObject fishObj, ushort uChairID, uint cannonID, float goldSize, long score, bool isInitialAnimNum)
    {
        var logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);
        // Coins fly to the seat's bulletOrGold component, measured in GRoot coordinates.
        var toPos = fishCannons[logicID].bulletOrGold.LocalToRoot(Vector2.zero, GRoot.inst);
        // The local player's coins use a different icon name from other players' coins.
        string headCoinTex = uChairID == BulletCount.MyUniqueChairID ? "others_gold_putong" : "others_gold_putong_yin";
        // Each coin lands separately and calls MetalAnimCompleteHandling with the full score, so
        // three coins queue the score three times.
        for (var i = 0; i < willCreatedCount; i++)
        {
            var info = GetFeaturedMetalInfo(headCoinTex, CurViewport, FishingUtility.GetFGuiScreenPos(RandomVector(fishObj)), Vector3.one * goldSize);
            info.go.SetActive(true);
            info.particleSystem.Play();

            info.go.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).SetDelay(0.9f);
            // Coins hold for 0.9 s, then shrink to 0.5 and fly to the seat over 0.5 s.
            info.holder.TweenMove(toPos, 0.5f).SetDelay(0.9f).OnComplete(() => MetalAnimCompleteHandling(score, uChairID, cannonID));
        }
    }

    /// <summary>
    /// Needs a SkinnedMeshRenderer somewhere under the object, whose world bounds give the spread.
    /// </summary>
    private Vector3 RandomVector(GameObject obj)
    {
        var mb = obj.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
        var absX = mb.min.x;
        var absY = mb.min.y;

        var flagX = Random.value < 0.5 ? 1 : -1;
        var flagY = Random.value < 0.5 ? 1 : -1;

        // Each axis offset is a random fraction of half the bounds' minimum-corner coordinate,
        // with a random sign, and z stays at the fish's depth.
        var finalX = Random.value * absX / 2 * flagX;
        var finalY = Random.value * absY / 2 * flagY;

        return obj.transform.position + new Vector3(finalX, finalY, 0);
    }

    /// <summary>
    /// 启动金币动画
    /// </summary>
    /// <param name="willBeDisposed"></param>
    /// <param name="uChairID"></param>
    private void MetalAnimCompleteHandling(long willBeDisposed, ushort uChairID, uint cannonID)
    {
        // Only the local player's seat queues floating score numbers and plays the gold sound;
        // coins landing at other seats end with their flight.
        if (uChairID == BulletCount.MyUniqueChairID)
        {
            // The score is queued per logic seat, so rapid landings wait their turn instead of
            // overwriting the number on display.
            uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue[FishingUtility.GetLogicChairID(uChairID, cannonID)].Enqueue(willBeDisposed);
            CreateMetalTweenCallback(uChairID, cannonID);
            FishingUtility.PlayAudio("GetGold");
        }
    }

    /// <summary>
    /// 金币动画创建
    /// </summary>
    /// <param name="mapPos"></param>
    /// <param name="gCommands"></param>
    /// <returns></returns>
    private TweenCallback CreateMetalTweenCallback(ushort uChairID, uint cannonID)
    {
        ushort logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);
        // cannonTransitionQueueReadyUpdate marks a number still floating for this cannon. New
        // scores wait in uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue, and
        // OnFinishedTweening can show the next one.
        if (cannonTransitionQueueReadyUpdate[logicID])
            return null;
        // Logic ids 0 and 1 make the number rise by 1.5 world units, other seats make it fall by
        // 1.5.
        var flag = logicID <= 1 ? 1.5f : -1.5f;
        if (uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue[logicID].Count > 0)
        {
            cannonTransitionQueueReadyUpdate[logicID] = true;
            var cachedPos = GetCannonTextNamePos(uChairID, cannonID);
            // The marker is reset to 0.12 scale and placed at the name field before each number,
            // since it is reused for every score.
            chairMarkers[logicID].localScale = new Vector3(.12f, .12f, .12f);
            chairMarkers[logicID].position = cachedPos;
            chairMarkerTexts[logicID].text = uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue[logicID].Dequeue().ToString();
            chairMarkers[logicID].DOMoveY(cachedPos.y + flag, 0.3f).OnComplete(() => OnFinishedTweening(logicID));
        }
        else
        {
            // With nothing queued, the marker is parked off-screen.
            chairMarkers[logicID].position = HIDE_POS;
        }
        // Always returns null; the method is used only for its effects.
        return null;
    }

    private Vector3 GetCannonNamePos(ushort uChairID, uint cannonID)
    {
        if (uChairID == BulletCount.MyUniqueChairID)
        {
            // The local player's seat gets the pooling system's default position instead of a
            // point near a name field.
            return PrefabPoolingSystem.GO_DEFAULT_POS;
        }
        else
        {
            var logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);
            // Other seats use the middle of the name field's top edge, moved 3 world units up for
            // logic ids 0 and 1 and down for the others.
            return CalculateWhereToThrow(logicID, fishCannons[logicID].nameTextField, new Vector2(fishCannons[logicID].nameTextField.width / 2, 0), logicID <= 1 ? 3 : -3);
        }
    }

    /// <summary>
    /// 获取金币飘数的位置
    /// </summary>
    /// <param name="uChairID"></param>
    /// <returns></returns>
    private Vector3 GetCannonTextNamePos(ushort uChairID, uint cannonID)
    {
        // Same point as GetCannonNamePos for other seats but with no vertical offset, and it is
        // used for every seat, including the local player's.
        var logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);
        return CalculateWhereToThrow(logicID, fishCannons[logicID].nameTextField, new Vector2(fishCannons[logicID].nameTextField.width / 2, 0));
    }

    /// <summary>
    /// 计算抛出来的位置
    /// </summary>
    /// <param name="willCaculateComp"></param>
    /// <param name="coinOffset"></param>
    /// <param name="errorRange"></param>
    private Vector3 CalculateWhereToThrow(ushort logiID, GObject willCaculateComp, Vector2 coinOffset, float errorRange = 0)
    {
        // LocalToGlobal gives FairyGUI screen coordinates, whose y grows downward.
        var toPos = willCaculateComp.LocalToGlobal(coinOffset);
        // Flipping y turns them into Unity screen coordinates, whose y grows upward; for example y
        // = 100 on a 1080 px screen becomes 980.
        toPos.y = Screen.height - toPos.y;

        // The point is projected onto the fixed effect depth plane, and errorRange is then added
        // to world y.
        var spawnedPos = Camera.main.ScreenToWorldPoint(new Vector3(toPos.x, toPos.y, PrefabPoolingSystem.FIXED_Z));
        var finalPos = new Vector3(spawnedPos.x, spawnedPos.y + errorRange, spawnedPos.z);
        return (finalPos);
    }

    /// <summary>
    /// 处理数据刷新
    /// </summary>
    /// <param name="gameStatusInfo"></param>
    private void RefreshGameStatusData(ushort uChairID, int chairIDIdx, int gameSelfIndex)
    {
        var gameStatusInfo = gameStatus.gameStatusInfo[chairIDIdx];

        // A CannonID of 0 means the slot has no cannon, so nothing is set up for it.
        if (gameStatusInfo.CannonID == 0)
        {
            return;
        }

        // The CannonProp must be registered before the lookup below and before the multiple and
        // skill setup that uses it.
        InitCannonProp(uChairID, gameSelfIndex, gameStatusInfo.CannonID);

        if (FishingUtility.GetCannonProp(uChairID, gameStatusInfo.CannonID) == null)
        {
            return;
        }

        // The multiple, money, energy, active skill, fairy and amulet come from this chair's
        // arrays and this slot's status entry.
        OnCannonMultipleChanged(uChairID, gameSelfIndex, gameStatusInfo.CannonID, gameStatus.gun_value[uChairID],
            gameStatus.body_money[uChairID], gameStatus.initialEnergy[uChairID], gameStatus.maxEnergy[uChairID],
            gameStatusInfo.InitiativeSkillId, gameStatusInfo.fairyInfo, gameStatusInfo.userAmulet);

        OnEquipSkillButtonSwitch(uChairID, gameStatusInfo.CannonID, gameStatusInfo.equipmentIDs, gameStatusInfo.fairyInfo.fairyID, gameStatusInfo.userAmulet);

        //	技能赋值 设置技能 技能冷却时间
        if (uChairID == BulletCount.MyUniqueChairID)
        {
            // Only the millisecond part of the current time is sent, a value from 0 to 999.
            Network.FishNetwork.SendNetWorkMessage(new CMD_C_Time() { wFishTime = (uint)System.DateTime.Now.Millisecond });

            // Skill icons are set only for the local player's first cannon slot when it has an
            // active skill.
            if(gameStatusInfo.InitiativeSkillId != 0 && gameSelfIndex == 0)
            {
                var skillIcon = LoadTables.GetInstance().GetValue<SkillTable>(gameStatusInfo.InitiativeSkillId).skillIcon;
                // The same icon from the HuluUi package is used for all four capacity icons, gray
                // and normal.
                bullet_capacity_gray_icon.url = string.Format("ui://HuluUi/{0}", skillIcon);
                bullet_capacity_icon.url = string.Format("ui://HuluUi/{0}", skillIcon);
                skill_capacity_gray_icon.url = string.Format("ui://HuluUi/{0}", skillIcon);
                skill_capacity_icon.url = string.Format("ui://HuluUi/{0}", skillIcon);
                // The blink animation plays only when the local player has no body money in quick
                // match.
                if (gameStatus.body_money[uChairID] == 0)
                {
                    if(FishingUtility.GetGameGenre() == GameGenre.QUICKMATCH)
                    {
                        PlayBlinkStarAnimation();
                    }
                }

            }
        }
    }
    
    /// <summary>
    /// 炮台相关初始化逻辑
    /// </summary>
    /// <param name="chairIDIdx"></param>
    /// <param name="gameStatusInfo"></param>
    private void InitCannonProp(ushort uChairID, int chairIDIdx, uint cannonID)
    {
        // Props are keyed as "chair_slot", so chair 3 slot 0 is "3_0". An existing prop keeps the
        // cannonID it was created with.
        if (SingletonListMgr<CannonProp>.Instance.GetItem(uChairID + "_" + chairIDIdx) == null)
        {
            var tempCp = new CannonProp()
            {
                ID = uChairID + "_" + chairIDIdx,
                uniqueChairID = uChairID,
                cannonID = cannonID
            };
            SingletonListMgr<CannonProp>.Instance.Add(tempCp);
        }
        // The user id comes from the first joined-user entry on the local player's table with the
        // same chair; if none matches, userID is left as it was.
        var currCP = SingletonListMgr<CannonProp>.Instance.GetItem(uChairID + "_" + chairIDIdx);
        var uComeProps = SingletonListMgr<UserComeOrMatchProp>.Instance.GetList();
        for (int i = 0; i < uComeProps.Count; i++)
        {
            if (uComeProps[i].GetUniqueTableID() == BulletCount.MyTableID && uChairID == uComeProps[i].GetUniqueChairID())
            {
                currCP.userID = uComeProps[i].GetUserID();
                break;
            }
        }
    }

    /// <summary>
    /// 炮开始射击
    /// </summary>
    /// <param name="cannonID"></param>
    /// <param name="cpList"></param>
    private void CannonStartFire(ushort uChairID, uint cannonID, long roleGold, int bulletSpawnTime, int cannonSelfIndex)
    {      
        // A zero cannon id is only logged; setup goes on regardless.
        if (cannonID == 0)
        {
            Debug.Log("<color=#FF0000>cannonID 为0！</color>");
        }
        ushort logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);
        Debug.Log("set cannon true - InitCannon " + logicID);
        // Both the cannon body and its muzzle component are made visible for this seat.
        paoComponent[logicID].visible = paoKouComponents[logicID].visible = true;

        var cachedCannon = fishCannons[logicID];
        cachedCannon.hulu.rotation = 0;
        var glLoader = cachedCannon.hulu.asLoader;
        // The loader URL is cleared before SetCannonUrl loads the cannon's idle resource, so the
        // new URL is always assigned afresh.
        glLoader.url = string.Empty;

        SetCannonUrl(uChairID, LoadTables.GetInstance().GetValue<CannonResTable>((int)cannonID).CMActDaiji, true, cannonID, string.Empty);

        var hulu = cachedCannon.hulu.displayObject.cachedTransform.transform;
        //初始化bullet
        if (!SingletonListMgr<BulletCount>.Instance.HasItem(Main.uChairIdCannonIdConfig[uChairID][cannonID - 1]))
        {
            SingletonListMgr<BulletCount>.Instance.Add(new BulletCount
            {
                ID = Main.uChairIdCannonIdConfig[uChairID][cannonID - 1]
            });
        }

        // The bullet counter, keyed by the chair and cannon config entry, is created on first use
        // and reset to zero each time the cannon starts.
        SingletonListMgr<BulletCount>.Instance.GetItem(Main.uChairIdCannonIdConfig[uChairID][cannonID - 1]).count = 0;
        if (uChairID == BulletCount.MyUniqueChairID)
        {
            // Only the local player's cannon has an enabled FiredBullets component; other seats'
            // components are disabled below.
            var firedBullet = hulu.gameObject.GetComponent<FiredBullets>();
            if (firedBullet == null)
            {
                firedBullet = hulu.gameObject.AddComponent<FiredBullets>();
            }
            else
            {
                firedBullet.enabled = true;
            }
            firedBullet.cannonWorldPos = hulu.transform.position;
            // effectLayer is static, so every FiredBullets instance shares the same effect
            // viewport.
            FiredBullets.effectLayer = CurViewport3;
            firedBullet.uChairID = uChairID;
            firedBullet.cannonID = cannonID;
            firedBullet.cannonSelfIndex = cannonSelfIndex;
        }
        else
        {
            FiredBullets firedBullet = hulu.gameObject.GetComponent<FiredBullets>();
            if (firedBullet != null)
            {
                firedBullet.enabled = false;
            }
        }

        CannonStatusRefresh(uChairID, cannonID, roleGold);
    }

    /// <summary>
    /// 新炮倍率设置
    /// </summary>
    private void OnCannonMultipleChanged(ushort uChairID, uint cannonID, int newCannonMultiple)
    {
        // Logic ids 0 and 1 show the multiple in the bottom text field, other seats in the top
        // one.
        ushort logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);

        if (logicID <= 1)
        {
            fishCannons[logicID].bottomGunValueTextField.visible = true;
            fishCannons[logicID].bottomGunValueTextField.text = newCannonMultiple.ToString();
        }
        else
        {
            fishCannons[logicID].topGunValueTextField.visible = true;
            fishCannons[logicID].topGunValueTextField.text = newCannonMultiple.ToString();
        }
    }

    /// <summary>
    /// 同步炮台对应的玩家金币
    /// 根据cannonProp.uniqueChairID cannonID找到gold
    /// </summary>
    /// <param name="cannonProp">Cannon property.</param>
    private void RefreshGoldInfo(ushort uChairID, long gold)
    {
        // Every cannon registered for the chair shows the same gold value.
        var listCannonProp = FishingUtility.GetCannonProps(uChairID);
        for (int i = 0; i < listCannonProp.Count; i++)
        {
            CannonStatusRefresh(uChairID, listCannonProp[i].cannonID, gold);
        }
    }

    /// <summary>
    /// 同步炮台对应的玩家金币
    /// 根据cannonProp.uniqueChairID cannonID找到gold
    /// </summary>
    /// <param name="cannonProp">Cannon property.</param>
    private void CannonStatusRefresh(ushort uChairID, uint cannonID, long gold)
    {
        // The user id always comes from the chair's first CannonProp, whichever cannonID is
        // passed.
        var cannonProp = FishingUtility.GetCannonProps(uChairID)[0];
        if (cannonProp != null)
        {
            var logicID = FishingUtility.GetLogicChairID(uChairID, cannonID);

            // In GOLD mode the value is also written back to the user's score info before it is
            // shown.
            if (FishingUtility.GetGameGenre() == GameGenre.GOLD)
            {
                FishingUtility.GetUserComeOrMatch(cannonProp.userID).userCome.UserInfoHead.UserScoreInfo.Score = gold;
                fishCannons[logicID].bulletOrGoldTextField.text = gold.ToString();
            }
            else if (FishingUtility.GetGameGenre() == GameGenre.GATE)
            {
                // Gate mode shows dashes instead of a gold amount.
                fishCannons[logicID].bulletOrGoldTextField.text = "——";
            }
            else if (FishingUtility.GetGameGenre() == GameGenre.QUICKMATCH)
            {
                fishCannons[logicID].bulletOrGoldTextField.text = gold.ToString();
            }

            // Genres not covered by these checks leave the label unchanged.
            if (FishingUtility.GetGameGenre() ==
                GameGenre.DAILYMATCH)
            {
                fishCannons[logicID].bulletOrGoldTextField.text = gold.ToString();
            }
        }
    }

    /// <summary>
    /// 道具掉落
    /// </summary>
    /// <param name="propDropMsg"></param>
    private void PropDropHandler(MDM_GF_GAME_SUB_S_PROP_DROP_NTF propDropMsg)
    {
        // The drop visuals need the fish still registered for its position; the pickup for the
        // local player is recorded even when it is gone.
        var fishProp = SingletonListMgr<FishProp>.Instance.GetItem(propDropMsg.fish_id.ToString());
        if (fishProp != null)
        {
            var props = LoadTables.GetInstance().GetValue<PropTable>((int)propDropMsg.prop_index);
            // Props of type Icon do not fly an icon from the fish to the seat.
            if (props.TypeID != (int)PropType.Icon)
            {
                FlyPropIcon(propDropMsg.prop_index, propDropMsg.prop_count, (Vector2)FishingUtility.GetFGuiScreenPos(fishProp.fishGo.transform.position), propDropMsg.chair_id,(uint)propDropMsg.cannonId);
            }

            var fishTable = LoadTables.GetInstance().GetValue<FishTable>((int)propDropMsg.fish_kindId);

            //当前应显示鱼特效为空或者 显示奖励分数为0
            Debug.Log("fishTable.goldEffectName: " + fishTable.goldEffectName + " ,fishTable.showScore: " + fishTable.showScore);
            // The fish's gold effect shows the prop count only when the effect is named and the
            // fish shows no score.
            if (!string.IsNullOrEmpty(fishTable.goldEffectName) && fishTable.showScore == 0)
            {
                var effectPos = GetCannonNamePos(propDropMsg.chair_id, (uint)propDropMsg.cannonId);
                var effectGo = PrefabPoolingSystem.Spawn(fishTable.goldEffectName, true, effectPos);

                effectGo.SetActive(true);
                if (!string.IsNullOrEmpty(props.boxEffectName))
                {
                    UIUtility.Instance.AddBossBoxEffect(effectGo, props.boxEffectName, props.Quality);
                }

                // The count goes into the TextMesh of the first child of a node named "GameObject"
                // under the effect's first child, and only when that node and component exist.
                var node = effectGo.transform.GetChild(0);
                var gameObject = node.Find("GameObject");
                if (gameObject != null && gameObject.childCount > 0)
                {
                    var textMesh = gameObject.GetChild(0).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        textMesh.text = propDropMsg.prop_count.ToString();
                    }
                }
            }
        }

        // Only drops for the local player's seat are added to the pickup box.
        if (propDropMsg.chair_id == BulletCount.MyUniqueChairID)
        {
            PickUpBoxAdded(propDropMsg.prop_index, propDropMsg.prop_count);
        }
    }
    #endregion
}
