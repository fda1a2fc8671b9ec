/*
 * Drives one fighter in an arena battle: it keeps hp, a head blood bar and an Animator-driven
 * state machine, and plays the SkillInfo entries of its AttackAction. PvpReshBattle plays every
 * entry whose tickNum has reached EntityManager.TICK, while the PvpBattle coroutine instead plays
 * one entry per SKILL_INTERVAL. Each played entry applies hpChange to living targets found through
 * EntityManager, so entities change each other's hp.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using PvpFight35;
using UnityEngine;

/// <summary>
/// 擂台上的一个瓦娃：模型、血量与头顶血条，按战斗记录（AttackAction）出手。
/// 逐帧战斗由 EntityManager 每个 TICK 调 PvpReshBattle；真实表现（教程）用协程 PvpBattle 按时间出手。
/// </summary>
public class BattleEntity
{
    public const string ANI_IDLE = "daiji";
    public const string ANI_ATTACK = "gongji";
    public const string ANI_HIT = "shouji";
    public const string ANI_DIE = "siwang";

    /// <summary>
    /// 真实表现时两次出手的间隔（秒）
    /// </summary>
    public const float SKILL_INTERVAL = 1f;

    public int userId;
    public int roleId;
    public GameObject gameObject;
    public Animator animator;
    public GameObject objBody;

    public int hp;
    public int maxhp;
    /// <summary>
    /// Hp at construction, kept so RestPvpRestore can replay the battle from the start.
    /// </summary>
    private int startHp;
    private int startMaxHp;

    /// <summary>
    /// 头顶血条
    /// </summary>
    public GComponent gBloodCom;
    public GComponent gUIBloodCom;

    public Camp camp;
    public bool battleEnd;
    public BattleStateMachine stateMachine;

    private AttackAction attackAction;
    private int skillIndex;

    public BattleEntity(int userId, int roleId, GameObject obj, int hp, int maxhp, Animator animator, GameObject objBody)
    {
        this.userId = userId;
        this.roleId = roleId;
        this.gameObject = obj;
        this.animator = animator;
        this.objBody = objBody;
        this.hp = startHp = hp;
        this.maxhp = startMaxHp = maxhp;
        gBloodCom = UIPackage.CreateObject("pvpPackage", "blood").asCom;
        stateMachine = new BattleStateMachine(this);
    }

    public void SetBlood(int hp, int maxhp)
    {
        // Hp is floored at 0, so a large hit cannot leave a negative value in the bar. For
        // example, 30 hp with an hpChange of -50 stores 0.
        this.hp = hp < 0 ? 0 : hp;
        this.maxhp = maxhp;
        if (gBloodCom != null)
        {
            GProgressBar bar = gBloodCom.GetChild("bar").asProgress;
            bar.max = maxhp;
            bar.value = this.hp;
        }
    }

    public void SetActtectAction(AttackAction action)
    {
        attackAction = action;
        skillIndex = 0;
    }

    /// <summary>
    /// 预先载入出手要用的技能特效
    /// </summary>
    public void PreLoadSkillData()
    {
        foreach (SkillInfo skill in attackAction.skillInfos)
        {
            string effect = LoadTables.GetInstance().GetValue<SkillTable>(skill.aRoleInfo.skillId).sfEffectID;
            if (!string.IsNullOrEmpty(effect))
            {
                LoadPrefabFactory.Get2DObject(effect);
            }
        }
    }

    /// <summary>
    /// 逐帧战斗重来：回到开战时的血量，从第一次出手播放
    /// </summary>
    public void RestPvpRestore()
    {
        skillIndex = 0;
        SetBlood(startHp, startMaxHp);
        stateMachine.ChangeState(ANI_IDLE);
    }

    /// <summary>
    /// 逐帧战斗的一帧：播放到当前 TICK 为止的出手；出手播完、倒下或到最大帧数即结束
    /// </summary>
    public void PvpReshBattle()
    {
        if (battleEnd)
        {
            return;
        }
        // The loop catches up on every entry due by this TICK, so several can play in one call if
        // ticks were skipped.
        while (attackAction != null && skillIndex < attackAction.skillInfos.Count && attackAction.skillInfos[skillIndex].tickNum <= EntityManager.TICK)
        {
            PlaySkill(attackAction.skillInfos[skillIndex++]);
        }
        // Ends once no entries are left, there is no action, or a positive MaxTick is reached. A
        // MaxTick of 0 or less means there is no tick limit.
        if (attackAction == null || skillIndex >= attackAction.skillInfos.Count || (EntityManager.MaxTick > 0 && EntityManager.TICK >= EntityManager.MaxTick))
        {
            battleEnd = true;
        }
    }

    /// <summary>
    /// 真实表现：按出手顺序每隔 SKILL_INTERVAL 秒出手一次
    /// </summary>
    public IEnumerator PvpBattle()
    {
        skillIndex = 0;
        while (attackAction != null && skillIndex < attackAction.skillInfos.Count)
        {
            // The wait comes before each entry, so the first hit lands one interval after the
            // start.
            yield return new WaitForSeconds(SKILL_INTERVAL);
            PlaySkill(attackAction.skillInfos[skillIndex++]);
        }
        battleEnd = true;
    }

    /// <summary>
    /// 出手：播攻击动作，被击中的瓦娃按 hpChange 改血量
    /// </summary>
    private void PlaySkill(SkillInfo skill)
    {
        // A fallen entity plays none of its remaining entries.
        if (hp <= 0)
        {
            return;
        }
        stateMachine.ChangeState(ANI_ATTACK);
        foreach (impactPoint impact in skill.bRoleInfo)
        {
            BattleEntity target = EntityManager.getEntityFromId(impact.userId, impact.roleId);
            // Targets that are missing or already down are skipped, so a dead entity is not hit or
            // killed twice.
            if (target == null || target.hp <= 0)
            {
                continue;
            }
            // hpChange is added, so negative values damage and positive ones heal; SetBlood then
            // floors the result at 0.
            target.SetBlood(target.hp + impact.hpChange, target.maxhp);
            target.stateMachine.ChangeState(target.hp > 0 ? ANI_HIT : ANI_DIE);
        }
        EntityManager.refreshHeadBlood();
    }
}

/// <summary>
/// 瓦娃的动作：出手、受击播完回到待机，死亡播完隐藏模型
/// </summary>
public class BattleStateMachine
{
    private readonly BattleEntity entity;
    public string state = BattleEntity.ANI_IDLE;

    public BattleStateMachine(BattleEntity entity)
    {
        this.entity = entity;
    }

    public void ChangeState(string newState)
    {
        state = newState;
        entity.animator.Play(newState, 0, 0f);
    }

    public void Update()
    {
        // Idle never advances. Any other state waits until its clip has played once
        // (normalizedTime reaches 1); then death hides the model and every other state returns to
        // idle.
        if (state == BattleEntity.ANI_IDLE || entity.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            return;
        }
        if (state == BattleEntity.ANI_DIE)
        {
            state = BattleEntity.ANI_IDLE;
            entity.gameObject.SetActive(false);
            return;
        }
        ChangeState(BattleEntity.ANI_IDLE);
    }
}
