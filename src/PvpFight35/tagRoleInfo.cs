/*
 * Models one combat role: its configured stats, equipment and skills, and the state that changes
 * during a fight, such as hp, effects, shield, target and the skill being cast. Init must run once
 * with the owning user and fight before anything else. It prepares the equipment, gathers their
 * values into StableProps, computes the totals that set MaxHp, settles the starting hp and then
 * prepares the skills. TotalProps layers base, skill, stable and effect values in a fixed order
 * each time it is called. All hp changes pass through ChangeHp, which applies the shield, clamps
 * the value and raises HpChangeHandler. The targeting and range helpers split sides by UserId and
 * read distances from RoleDistances.
 */
using System.Collections.Generic;
using PvpFight35.QyEffect;
using PvpFight35.QyEvents;
using PvpFight35.QyRole;
using PvpFight35.QySkill;
using PvpFight35.QyUtlity;

namespace PvpFight35
{
    /// <summary>
    /// 战斗角色信息
    /// </summary>
    public class tagRoleInfo : tagCommonProp
    {
        #region 常量定义

        /// <summary>
        /// Sentinel value for InitialHp. When CurHp still equals it after the totals are computed,
        /// Init replaces it with MaxHp.
        /// </summary>
        public const int UseMaxHp = -1;

        #endregion

        #region 初始战斗属性
        /// <summary>
        /// 角色Id
        /// </summary>
        public int RoleId { get; set; }

        /// <summary>
        /// 坐标
        /// </summary>
        public tagPoint Pos { get; set; }

        /// <summary>
        /// 移动速度
        /// </summary>
        public double MoveSpeed { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 法宝
        /// </summary>
        public tagMagicWeapon MagicWeapon { get; set; }

        /// <summary>
        /// 装备
        /// </summary>
        public tagEquipment[] Equipments { get; set; }

        /// <summary>
        /// 技能
        /// </summary>
        public List<tagPvpSkillInfo> Skills { get; set; }

        /// <summary>
        /// 幻化技能
        /// </summary>
        public List<tagPvpSkillInfo> TriggerOnlySkills { get; set; }

        /// <summary>
        /// 主动技能
        /// </summary>
        public int ActSkill { get; set; }

        /// <summary>
        /// 被动技能1
        /// </summary>
        public int PassSkillOne { get; set; }

        /// <summary>
        /// 被动技能2
        /// </summary>
        public int PassSkillTwo { get; set; }

        /// <summary>
        /// 普攻
        /// </summary>
        public int NormalAttackSkill { get; set; }
        #endregion

        /// <summary>
        /// Gives every collection a non-null default, so Init, ForEachSkillInfo and the equipment
        /// loops can iterate without null checks. MoveSpeed defaults to 10.
        /// </summary>
        public tagRoleInfo()
            : base()
        {
            Pos = new tagPoint();
            MoveSpeed = 10;
            Equipments = new tagEquipment[0];
            Skills = new List<tagPvpSkillInfo>();
            TriggerOnlySkills = new List<tagPvpSkillInfo>();
            skillInfos = new List<SkillInfo>();
            // Starts empty. Init fills it from the magic weapon and equipment, and TotalProps adds
            // it on every call.
            StableProps = new tagCommonProp();
            RoleDistances = new RoleDistanceTable();
        }
        #region 基础属性
        /// <summary>
        /// 初始的战斗血量
        /// </summary>
        public int InitialHp { get; set; }

        /// <summary>
        /// 当前血量
        /// </summary>
        public int CurHp { get; private set; }

        /// <summary>
        /// 最大血量
        /// </summary>
        public int MaxHp { get; private set; }

        #endregion
        #region 战斗属性
        /// <summary>
        /// 死亡的时间
        /// </summary>
        internal int deathTick { get; set; }

        /// <summary>
        /// 是否是在攻击状态
        /// </summary>
        internal bool isAttack { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        internal int UserId { get; private set; }

        /// <summary>
        /// Assigned only through SetAttackTarget, so it never holds a role with the same UserId.
        /// </summary>
        internal tagRoleInfo targetRole { get; set; }
        internal List<SkillInfo> skillInfos { get; set; }
        /// <summary>
        /// Null when nothing has been cast yet.
        /// </summary>
        internal tagPvpSkillInfo LastCastSkill => CastingSkill?.Skill;
        internal CastingSkill CastingSkill { get; set; }
        /// <summary>
        /// True while the most recently cast skill still reports Playing.
        /// </summary>
        internal bool SkillCasting => LastCastSkill != null && LastCastSkill.Playing;
        /// <summary>
        /// SetCurrentHp clamps hp at 0, so a killed role reads exactly 0 here.
        /// </summary>
        internal bool IsDead => CurHp <= 0;
        internal QyEffect.ShieldEffect ShieldEffect { get; private set; }
        /// <summary>
        /// These three flags are recomputed on every read by scanning the effects list.
        /// </summary>
        internal bool IsStun => DoesExist(EffectType.Stun);
        internal bool IsSilence => DoesExist(EffectType.Silence);
        internal bool IsImmobilized => DoesExist(EffectType.Immobilized);
        internal tagCommonProp StableProps { get; private set; }

        internal Fight Fight { get; private set; }
        #endregion
        #region 静态属性

        /// <summary>
        /// Kept in the order effects were added. TotalProps and TickEffects walk it in that order.
        /// </summary>
        internal List<tagEffect> effects = new List<tagEffect>();

        #endregion

        /// <summary>
        /// A single reused instance. PPos overwrites and returns it on every read, so a caller that
        /// keeps it sees later positions. When Pos is null it keeps its last values.
        /// </summary>
        private readonly Point ppos = new Point();

        /// <summary>
        /// Filled on the first read of minDistanceSkill and returned unchanged afterwards.
        /// </summary>
        private tagPvpSkillInfo minDistanceSkillCache;

        internal Point PPos
        {
            get
            {
                if (Pos != null)
                {
                    ppos.x = Pos.xRole;
                    ppos.y = Pos.yRole;
                }
                return ppos;
            }
        }
        /// <summary>
        /// Compares the hp saved in the latest SkillInfo snapshot with the current hp. Returns
        /// false when no snapshot exists.
        /// </summary>
        internal bool HpChangedAfterLastSkillInfo
        {
            get
            {
                if (LastSkillInfo == null || LastSkillInfo.aRoleInfo == null)
                {
                    return false;
                }
                // The snapshot's roleBlood is CurHp at the moment skillInfoGen created it.
                return LastSkillInfo.aRoleInfo.roleBlood != CurHp;
            }
        }
        /// <summary>
        /// 技能最小距离
        /// </summary>
        internal int MinSkillDistance => minDistanceSkill == null ? 65535 : minDistanceSkill.distance;


        #region 事件
        /// <summary>
        /// 血量变更事件
        /// </summary>
        public event QyEventHandler<tagRoleInfo, HpChangeArgs> HpChangeHandler;

        /// <summary>
        /// 暴击事件
        /// </summary>
        public event QyEventHandler<tagRoleInfo, CriticalTypeOccurArgs> CriticalTypeOccurHandler;

        /// <summary>
        /// 死亡事件
        /// </summary>
        public event QyEventHandler<tagRoleInfo> DieHandler;

        /// <summary>
        /// 技能造成伤害事件
        /// </summary>
        public event QyEventHandler<tagRoleInfo, SkillOutputArgs> SkillOutputHandler;

        #region 事件触发函数
        /// <summary>
        /// 角色暴击时，触发暴击事件
        /// </summary>
        public void OnCriticalTypeOccur(tagPvpSkillInfo skill, uint criticalType)
        {
            // Wraps the skill and crit type in args and raises CriticalTypeOccurHandler with this
            // role as sender.
            EventRaiser.Raise(this, CriticalTypeOccurHandler, CriticalTypeOccurArgs.Create(skill, criticalType));
        }

        public void OnDie()
        {
            // The handler added in InitSkillInfos also listens here, so dying unregisters every
            // skill trigger.
            EventRaiser.RaiseNoArgs(this, DieHandler, null);
        }

        public void OnSkillOutput(tagRoleInfo target, tagPvpSkillInfo skill, HpChangeResult result)
        {
            EventRaiser.Raise(this, SkillOutputHandler, SkillOutputArgs.Create(target, skill, result));
        }

        #endregion
        #endregion

        #region 初始化

        /// <summary>
        /// Adds the magic weapon's values and then each equipment's values into StableProps. Init
        /// calls it once, after all the pieces are initialised.
        /// </summary>
        private void CollectEquipments()
        {
            var stableProps = StableProps;

            if (MagicWeapon != null)
            {
                MagicWeapon.CollectValues(stableProps);
            }
            foreach (var equipment in Equipments)
            {
                equipment.CollectValues(stableProps);
            }
        }

        /// <summary>
        /// The order matters. The pieces get the fight first, hp is set raw, equipment is collected
        /// and totals are computed to fix MaxHp. Only then is the sentinel resolved and the skills
        /// prepared. The returned totals are the ones computed with no attack type.
        /// </summary>
        public tagCommonProp Init(int userId, Fight fight)
        {
            base.Init(fight);
            StableProps.Init(fight);
            this.Fight = fight;
            UserId = userId;
            // A role without a magic weapon gets an all-zero one, so later code can rely on it
            // being present.
            if (MagicWeapon == null)
            {
                MagicWeapon = new tagMagicWeapon
                {
                    Blow = 0,
                    Crit = 0,
                    Deadly = 0,
                    Knowing = 0
                };
            }
            if (MagicWeapon != null)
            {
                MagicWeapon.Init(fight);
            }
            foreach (var equipment in Equipments)
            {
                equipment.Init(fight);
            }

            // Assigned directly rather than through SetCurrentHp, because MaxHp is still 0 here
            // and the clamp would force hp to 0.
            CurHp = InitialHp;

            CollectEquipments();

            // Besides returning totals, this call sets MaxHp and clamps CurHp down to it if
            // needed.
            var totalProp = TotalProps(atkType.atkNone);
            // Example: InitialHp is -1 and the totals give MaxHp 5000. The clamp leaves -1 alone
            // because it is not above 5000, so this branch then sets hp to 5000.
            if (CurHp == UseMaxHp)
            {
                SetCurrentHp(MaxHp);
            }

            InitSkillInfos(fight);
            return totalProp;
        }

        /// <summary>
        /// Every skill is initialised, invalid ones are dropped, the list is reordered and triggers
        /// are registered. Triggers are registered after removal, so dropped skills never get one.
        /// </summary>
        private void InitSkillInfos(Fight fight)
        {
            System.Action<tagPvpSkillInfo> initAction = a => a.Init(fight);
            ForEachSkillInfo(initAction);

            RemoveInvalidSkillsFrom(Skills, a => a.IsInvalid);
            // Trigger-only skills are also dropped when they have no Trigger, since they have no
            // other way to fire.
            RemoveInvalidSkillsFrom(TriggerOnlySkills, a => a.IsInvalid || a.Trigger == null);

            ArrangeSkillPriority();

            System.Action<tagPvpSkillInfo> triggerAction = a => a.RegisterTrigger(fight, this);
            ForEachSkillInfo(triggerAction);
            DieHandler += (a, b) =>
            {
                ForEachSkillInfo(c => c.UnregisterTrigger());
            };
        }

        /// <summary>
        /// Visits Skills first and TriggerOnlySkills second.
        /// </summary>
        internal void ForEachSkillInfo(System.Action<tagPvpSkillInfo> func)
        {
            foreach (tagPvpSkillInfo item in Skills)
            {
                func(item);
            }

            foreach (tagPvpSkillInfo item in TriggerOnlySkills)
            {
                func(item);
            }
        }

        /// <summary>
        /// Invalid ids are gathered first and removed afterwards, which avoids changing the list
        /// during the foreach. Removal is by id, so any other entry sharing an invalid skill's id
        /// is removed as well.
        /// </summary>
        private void RemoveInvalidSkillsFrom(List<tagPvpSkillInfo> skills, System.Func<tagPvpSkillInfo, bool> fnRemoveIf)
        {
            List<int> invalidSkills = new List<int>();
            foreach (tagPvpSkillInfo item in skills)
            {
                if (fnRemoveIf(item))
                {
                    invalidSkills.Add(item.skillID);

                    QyConsole.WriteLine("INVALID SKILL with skillID: {0} found for userid:{1}, roleId:{2}", item.skillID, UserId, RoleId);
                }
            }
            skills.RemoveAll(a => invalidSkills.Contains(a.skillID));
        }

        /// <summary>
        /// Each call moves its skill to the end, so the list ends with the active skill, the first
        /// passive, the second passive and the normal attack, in that order. Example: with [N, A,
        /// X], A active and N normal, the list becomes [N, X, A] and then [X, A, N].
        /// </summary>
        private void ArrangeSkillPriority()
        {
            List<tagPvpSkillInfo> skills = Skills;
            RaisePriority(ActSkill, skills);
            RaisePriority(PassSkillOne, skills);
            RaisePriority(PassSkillTwo, skills);
            RaisePriority(NormalAttackSkill, skills);
        }

        private void RaisePriority(int skillId, List<tagPvpSkillInfo> skills)
        {
            // Find returns only the first match. An id with no match leaves the list unchanged.
            tagPvpSkillInfo skillInfo = skills.Find(a => a.skillID == skillId);
            if (skillInfo != null)
            {
                skills.Remove(skillInfo);
                skills.Add(skillInfo);
            }
        }

        public bool IsNormalSkill(tagPvpSkillInfo a)
        {
            return a.skillID == NormalAttackSkill;
        }


        #endregion

        public override string ToString()
        {
            // Short form showing user id and role id.
            return string.Format("u:{0}, r:{1}", UserId, RoleId);
        }
        #region 属性和状态维护

        /// <summary>
        /// create a props with prepare values
        /// what we need is ready to calculate damage or etc.
        /// </summary>
        /// <param name="pvpSkillInfo">skill</param>
        public tagTotalProp TotalProps(atkType atkType, tagPvpSkillInfo pvpSkillInfo = null)
        {
            // A new object is built on each call, so the caller owns it and role state is not
            // changed through it.
            tagTotalProp result = new tagTotalProp();
            result.Init(Fight);

            if (atkType != QySkill.atkType.atkNone)
            {
                result.SetAttackType(atkType);
            }

            // First comes this role's own base values, then skill base values, then equipment,
            // then effects. Whether a skill's transform bonus comes before or after effects
            // depends on its TransAddMode.
            CollectValues(result);

            if (pvpSkillInfo != null)
            {
                pvpSkillInfo.CollectRoleBasicValues(result, result.DamageProp);
            }
            StableProps.CollectValues(result);

            if (pvpSkillInfo != null && pvpSkillInfo.TransAddMode == PvPTransAddMode.WithoutBuff)
            {
                pvpSkillInfo.CollectTransAdd(result);
            }

            foreach (tagEffect effect in effects)
            {
                effect.CollectValues(result);
            }

            if (pvpSkillInfo != null && pvpSkillInfo.TransAddMode == PvPTransAddMode.WithBuff)
            {
                pvpSkillInfo.CollectTransAdd(result);
            }

            if (pvpSkillInfo != null)
            {
                // Extra damage is folded into attack only when the totals are computed for a
                // skill.
                result.DamageProp.Attack += result.ExtraDamage;
            }

            // self max hp
            SetMaxHp(result.HitPoint, result.HitPointUp);

            return result;
        }




        /// <summary>
        /// 技能CD开始
        /// </summary>
        public int SkillCdStart(tagPvpSkillInfo pvpSkillInfo, tagCommonProp totalProp, float totalRatio)
        {
            // When no totals are supplied they are computed here, which also refreshes MaxHp.
            if (totalProp == null)
            {
                totalProp = TotalProps(atkType.atkNone);
            }

            int cdNum = pvpSkillInfo.skillCdInfo.skillCdNum;

            if (pvpSkillInfo.skillCdInfo.type == QySkill.SkillCdType.NonSteady)
            {
                // Only NonSteady cooldowns are shortened by the CoolDown stat. The total ratio
                // then scales every cooldown. For example, a base of 1000 with RatioToDouble giving 0.2
                // becomes 800. A totalRatio of 0.5 then makes it 1200. Each step truncates toward
                // zero.
                cdNum = (int)(cdNum * (1 - Fight.Options.RatioToDouble(totalProp.CoolDown)));
            }
            cdNum = (int)(cdNum * (1 + totalRatio));

            // The cooldown counter restarts at the computed value, and the ratio is also stored on
            // the skill. The same value is returned.
            pvpSkillInfo.skillCdInfo.Reset(cdNum);

            pvpSkillInfo.SetAlterRatio(totalRatio);
            return cdNum;
        }

        public void SkillPlayStart(tagPvpSkillInfo pvpSkillInfo)
        {
            // Restarts the play timer at its full length. ReduceSkillPlayTime then counts it down.
            pvpSkillInfo.playTimeInfo.pvPPlayTime = pvpSkillInfo.playTimeInfo.pvPPlayTimeNum;
        }

        public void SetCastingSkill(tagPvpSkillInfo skill, tagRoleInfo enemyRole, tagPoint castPos)
        {
            // Replacing this also changes LastCastSkill and SkillCasting, since both are derived
            // from it.
            CastingSkill = new QyRole.CastingSkill(skill, enemyRole, castPos);
        }

        public void SetAttackTarget(tagRoleInfo enemyRole)
        {
            // Roles with the same UserId, including this role, are ignored, and the current target
            // stays.
            if (!CanSetTarget(enemyRole))
                return;

            targetRole = enemyRole;
        }

        /// <summary>
        /// 技能cd减少
        /// </summary>
        public void ReduceSkillCd(int cooldown = 0)
        {
            // Applies the same reduction to the skills in both lists.
            ForEachSkillInfo(a => a.skillCdInfo.ReduceCd(cooldown));
        }

        /// <summary>
        /// Counts play time down and stops at 0. Example: 300 remaining and a reduction of 500
        /// leaves 0.
        /// </summary>
        public void ReduceSkillPlayTime(int playTimeReduce = 0)
        {
            ForEachSkillInfo(a =>
            {
                a.playTimeInfo.pvPPlayTime -= playTimeReduce;
                if (a.playTimeInfo.pvPPlayTime < 0)
                {
                    a.playTimeInfo.pvPPlayTime = 0;
                }
            });
        }

        #endregion
        #region effect management

        public void AddEffect(tagEffect effect)
        {
            // The effect is in the list before OnAdded runs, so checks such as IsStun already see
            // it inside the callback.
            effects.Add(effect);
            effect.OnAdded(this, Fight.TickNum);
        }

        public void RemoveEffect(tagEffect effect)
        {
            // Removed from the list before OnRemoved runs, so flag checks inside the callback no
            // longer see it.
            effects.Remove(effect);
            effect.OnRemoved(this, Fight.TickNum);
        }

        public List<tagEffect> GetEffects(System.Func<tagEffect, bool> match)
        {
            // Returns a new list, so the caller may change it without touching the role's effects.
            return effects.FindAll(a => match(a));
        }

        internal QyEffect.ShieldEffect AddShield(QyEffect.ShieldEffect effect)
        {
            // Only one shield is held at a time. The replaced shield, or null, is handed back to
            // the caller.
            var oldShield = ShieldEffect;
            ShieldEffect = effect;
            return oldShield;
        }

        internal void RemoveShield()
        {
            AddShield(null);
        }

        /// <summary>
        /// calculate the ticks of effects
        /// </summary>
        public void TickEffects(int userId, int roleId)
        {
            List<tagEffect> removals = new List<tagEffect>();

            for (int index = 0; index < effects.Count; index++)
            {
                var effect = effects[index];
                var removeMe = effect.Tick(userId, roleId, this);
                if (removeMe)
                {
                    removals.Add(effect);
                }
            }
            foreach (var effect in removals)
            {
                RemoveEffect(effect);
            }
        }

        /// <summary>
        /// Advances cooldowns and play timers by the same amount.
        /// </summary>
        public void Cooldown(int cooldown)
        {
            ReduceSkillCd(cooldown);
            ReduceSkillPlayTime(cooldown);
        }

        private bool DoesExist(EffectType effectType)
        {
            foreach (tagEffect effect in effects)
            {
                if (effect.HasCondition(effectType))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 without a shield or when the shield is not valid. ChangeHp adds the result to
        /// damage, so its sign decides how the shield changes the hp loss.
        /// </summary>
        internal int ShieldReduce(int damage)
        {
            int shieldReduce = 0;

            if (ShieldEffect != null && ShieldEffect.IsValid)
            {
                shieldReduce += ShieldEffect.ReduceShield(damage + shieldReduce);
            }
            return shieldReduce;
        }

        /// <summary>
        /// A positive value is damage and a negative value is healing. Healing skips the shield.
        /// The result holds the real hp change after clamping. Example: hp 100 and 150 damage with
        /// no shield clamps to 0, giving -100. The event fires even when nothing changed.
        /// </summary>
        internal HpChangeResult ChangeHp(int damage)
        {
            int shieldReduce = 0;

            if (damage > 0)
            {
                shieldReduce = ShieldReduce(damage);
            }

            damage += shieldReduce;
            var oldHp = CurHp;

            SetCurrentHp(CurHp - damage);
            int hpChange = CurHp - oldHp;

            var result = HpChangeResult.Create(shieldReduce, hpChange);

            EventRaiser.Raise(this, HpChangeHandler, HpChangeArgs.Create(result, CurHp));
            return result;
        }
        internal void SetMaxHp(int hitPoint, int hitPointUp)
        {
            // Example: hitPoint 1000 with a ratio of 0.1 gives 1100, truncated to int. Lowering
            // MaxHp pulls the current hp down with it.
            MaxHp = (int)(hitPoint * (1 + Fight.Options.RatioToDouble(hitPointUp)));
            if (CurHp > MaxHp)
            {
                SetCurrentHp(MaxHp);
            }
        }
        /// <summary>
        /// Clamps to the range 0 to MaxHp. Before Init computes totals, MaxHp is 0, so any value
        /// becomes 0.
        /// </summary>
        internal void SetCurrentHp(int hp)
        {
            if (hp > MaxHp)
            {
                hp = MaxHp;
            }

            if (hp < 0)
            {
                hp = 0;
            }

            CurHp = hp;
        }

        public void SetInitialHp(int hp)
        {
            InitialHp = hp;
        }

        /// <summary>
        /// Takes effect at the next Init, which replaces the sentinel with MaxHp.
        /// </summary>
        public void UseMaxHpAsInitialHp()
        {
            InitialHp = UseMaxHp;
        }
        #endregion

        #region PVE Roles
        /// <summary>
        /// The SkillInfo most recently created by skillInfoGen.
        /// </summary>
        SkillInfo LastSkillInfo { get; set; }

        /// <summary>
        /// Keeps at most one SkillInfo per tick. Only the first call for a tick takes a rolePoint
        /// snapshot and updates LastSkillInfo. Later calls for that tick return the same object
        /// without refreshing it.
        /// </summary>
        internal SkillInfo skillInfoGen(int tickNum)
        {
            var skillInfo = skillInfos.Find(a => a.tickNum == tickNum);
            if (skillInfo == null)
            {
                skillInfo = new SkillInfo(tickNum);
                skillInfos.Add(skillInfo);

                LastSkillInfo = skillInfo;

                skillInfo.aRoleInfo = rolePointGen();
            }
            return skillInfo;
        }


        internal bool CheckNetDelay()
        {
            if (LastSkillInfo == null || LastSkillInfo.aRoleInfo == null)
            {
                return false;
            }

            // True when the latest snapshot already had hp at or below 0.
            return LastSkillInfo.aRoleInfo.roleBlood <= 0;
        }

        /// <summary>
        /// Null when Skills is empty. On equal distances the earlier skill is kept.
        /// </summary>
        internal tagPvpSkillInfo minDistanceSkill
        {
            get
            {
                if (minDistanceSkillCache == null)
                {
                    foreach (tagPvpSkillInfo item in Skills)
                    {
                        if (minDistanceSkillCache == null || minDistanceSkillCache.distance > item.distance)
                        {
                            minDistanceSkillCache = item;
                        }
                    }
                }

                return minDistanceSkillCache;
            }
        }

        internal bool IsEnemyRoleValid
        {
            get
            {
                var ttr = targetRole;
                // Copied to a local so the null check and the dead check read the same role.
                return ttr != null && !ttr.IsDead;
            }
        }
        #endregion

        // 是否能选择目标,返回false表明不是有效敌人
        internal bool CanSetTarget(tagRoleInfo a)
        {
            // A different UserId marks an enemy. This role and its teammates are rejected.
            return a.UserId != UserId;
        }

        // 是否是队友
        internal bool IsTeammate(tagRoleInfo a)
        {
            // The same user, excluding this role itself.
            return a.UserId == UserId && a != this;
        }

        // 是否是技能可选的一方: another user's role for an enemy skill, this user's for any other
        internal bool IsEnemy(tagRoleInfo a, tagPvpSkillInfo skill, int tickNum)
        {
            return skill.TargetIsEnemy ? CanSetTarget(a) : !CanSetTarget(a);
        }

      /// <summary>
        /// create rolePoint from tagRoleInfo
        /// </summary>
        public rolePoint rolePointGen()
        {
            // A snapshot that includes current and maximum hp. skillInfoGen stores it to compare
            // hp later.
            rolePoint role = new rolePoint();

            SetRoleMemberValues(role);

            role.roleBlood = CurHp;
            role.bloodLimit = MaxHp;

            return role;
        }
        /// <summary>
        /// create impactPoint from tagRoleInfo
        /// </summary>
        public impactPoint impactGen()
        {
            // Carries identity and position only, without hp.
            impactPoint impact = new impactPoint();

            SetRoleMemberValues(impact);

            return impact;
        }

        /// <summary>
        /// Unlike PPos, this reads Pos directly, so Pos must be non-null.
        /// </summary>
        private void SetRoleMemberValues(role role)
        {
            role.userId = UserId;
            role.roleId = RoleId;
            role.xRole = Pos.xRole;
            role.yRole = Pos.yRole;
        }


        internal RoleDistanceTable RoleDistances { get; private set; }
        public double GetDistance(tagRoleInfo a, int type)
        {
            // The distance is looked up from this role to the other role in the distance table.
            return RoleDistances.GetDistance(this, a, type);
        }
        public tagRoleInfo GetNearRole(FightInput fightInput, int dr, System.Func<tagRoleInfo, bool> match = null)
        {
            List<tagRoleInfo> friends = new List<tagRoleInfo>();
            // Gathers every visited role that passes match, or every visited role when match is
            // null. Returns null when none is gathered.
            fightInput.VisitAll((p, r) =>
            {
                if (match != null && !match(r))
                    return;

                friends.Add(r);
            });

            if (friends.Count > 0)
            {
                // 按距离升序
                friends.Sort((a, b) =>
                {
                    var d1 = GetDistance(a, dr);
                    var d2 = GetDistance(b, dr);
                    // The difference is scaled and then truncated, so roles whose distances differ
                    // by less than 1/DistanceScale compare as equal.
                    return (int)((d1 - d2) * Fight.Options.DistanceScale);
                });
                return friends[0];
            }

            return null;
        }

        internal bool IsInRange(tagRoleInfo a, tagPvpSkillInfo skill, int dtype)
        {
            return IsDistanceInRange(a, skill.distance, dtype);
        }

        internal bool IsDistanceInRange(tagRoleInfo a, int dist, int dtype)
        {
            // The test is strict, so a role exactly at the given distance counts as out of range.
            return GetDistance(a, dtype) < dist;
        }

        /// <summary>
        /// 检查一个角色是否能被技能的scope选中
        /// </summary>
        internal bool CanScope(tagRoleInfo source, tagRoleInfo target, tagPvpSkillInfo skill, int distanceType)
        {
            // ScopePoint selects only the source itself. For straight and sector scopes, a zero
            // ScopeValue, or this role being the source, selects nothing. Otherwise this role is
            // always selected, and other targets are tested against a shape built from this role's
            // position, the source's position, the skill distance and ScopeValue. ScopeCir
            // measures from the source, and ScopeCirOwn measures from this role.
            switch (skill.ScopeType)
            {
                case QySkill.ScopeType.ScopePoint:
                    return source == target;
                case QySkill.ScopeType.ScopeStraight:
                    if (source == this || skill.ScopeValue == 0)
                        return false;
                    if (target == this)
                        return true;
                    return Collision.InRectangle(PPos, source.PPos, skill.distance, skill.ScopeValue, target.PPos);
                case QySkill.ScopeType.ScopeSector:
                    if (source == this || skill.ScopeValue == 0)
                        return false;
                    if (target == this)
                        return true;
                    return Collision.InSector(PPos, source.PPos, skill.distance, skill.ScopeValue, target.PPos);
                case QySkill.ScopeType.ScopeCir:
                    return source.IsDistanceInRange(target, skill.ScopeValue, distanceType);
                case QySkill.ScopeType.ScopeCirOwn:
                    return IsDistanceInRange(target, skill.ScopeValue, distanceType);
                default:
                    // An unknown scope type is logged and selects nothing.
                    QyConsole.GotInvalid(System.Reflection.MethodBase.GetCurrentMethod(), QyUtlity.NameOf.Property(() => skill.ScopeType), skill.ScopeType);
                    break;
            }

            return false;
        }

    }
}
