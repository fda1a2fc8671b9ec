  /*
   * Runs a seeded, tick-based battle between the roles of several users and records what happened
   * for playback. PathfindingRule binds the input, rolls a starting skill cooldown for every role,
   * then calls runOneTick until some user has no living role or MaxTickCount ticks have run. In
   * each tick every living role that is neither casting nor stunned either picks a target, casts
   * one skill through ApplySkill, or moves toward its target. applySkill computes damage, critical
   * hits and effects, and writes them into per-tick SkillInfo records. Every random draw in this
   * class goes through myRandomCompute on one QyRandom and is appended to RandomValues, so the
   * order of calls decides every outcome.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using PvpFight35.QyUtlity;
  using PvpFight35.QyRole;
  using PvpFight35.QySkill;
  using PvpFight35.QyEvents;

  namespace PvpFight35
  {
    public class Fight
    {
      /// <summary>
      /// The only reader of this generator is myRandomCompute. Adding, removing or reordering any
      /// draw shifts every later value in the fight.
      /// </summary>
      QyRandom _random;

      public FightResult FightResult { get; set; }
      /// <summary>
      /// The constructor casts the long seed to int, so a seed outside the int range is truncated
      /// rather than rejected.
      /// </summary>
      public int Seed { get; private set; }
      /// <summary>
      /// Filled by isAllUserDead with every user that has no living role at the moment the fight
      /// ends.
      /// </summary>
      public List<int> LostUsers { get; private set; }

      /// <summary>
      /// Passing this sentinel makes the constructor seed from Environment.TickCount instead of the
      /// given value.
      /// </summary>
      public const long NoSeed = long.MinValue;

      #region 构造
      public Fight(long seed = NoSeed)
      {
        // init must run first because it creates the FightResult that receives RandSeed below.
        init();
        // For example, seed 42 gives Seed 42, while the default gives the current TickCount. That
        // value is logged, so passing it back in repeats the draws.
        Seed = (seed == NoSeed ? Environment.TickCount : (int)seed);
        QyConsole.WriteLine("Seed: {0}", Seed);
        _random = new QyRandom(Seed);
        this.FightResult.RandSeed = Seed;
      }
      void init()
      {
        FightResult = new FightResult();
        LostUsers = new List<int>();
        RandomValues = new List<int>();
      }
      #endregion

      #region 静态接口 - 加速对战
      /// <summary>
      /// LogWriter is static, so this setting applies to every Fight in the process.
      /// </summary>
      static public void SetLogFunction(Action<string> logAction)
      {
        QyConsole.LogWriter = logAction;
      }

      static public void TestLog(string s)
      {
        QyConsole.WriteLine(s);
      }

      /// <summary>
      /// Creates the Fight internally and runs it to the end synchronously. Callers therefore
      /// cannot attach FightStartHandler or the other events before the run, and read FightResult,
      /// TickNum and RandomValues afterwards.
      /// </summary>
      static public Fight DoFight(FightInput inputData, long seed = NoSeed)
      {
        Fight fight = new Fight(seed);
        fight.PathfindingRule(inputData);
        return fight;
      }

      /// <summary>
      /// Wraps the single role in a throwaway Fight with one user so that roleInfo.Init can reach
      /// InputData and Options. A null fightOptions becomes a default FightOptions. The constructor
      /// still seeds and logs a seed here.
      /// </summary>
      static public tagCommonProp CalcProperty(tagRoleInfo roleInfo, FightOptions fightOptions = null, int userId = 0)
      {
        var fight = new Fight
        {
          InputData = new FightInput
          {
            Users = new List<tagUserInfo>
            {
              new tagUserInfo
              {
                Roles = new List<tagRoleInfo>{roleInfo},
                UserId = userId,
              }
            },
            FightOptions = fightOptions == null ? new FightOptions() : fightOptions
          }
        };
        var prop = roleInfo.Init(userId, fight);
        return prop;
      }
      #endregion
      #region 自定义事件
      public event QyEventHandler<Fight> FightStartHandler;
      public event QyEventHandler<Fight> FightEndHandler;

      public event QyEventHandler<Fight, RoleDieArgs> RoleDieHandler;
      /// <summary>
      /// Subscribers to RoleDieHandler are notified before dier.OnDie runs.
      /// </summary>
      public void OnRoleDie(tagRoleInfo dier, tagRoleInfo killer, tagPvpSkillInfo skill, tagEffect effect)
      {
        this.RoleDieHandler.Raise(this, RoleDieArgs.Create(dier, killer, skill, effect));
        dier.OnDie();
      }
      #endregion
      #region 角色移动 & 普通攻击
      /// <summary>
      /// Moves myPoint in place by moveStep along the straight line toward targetPoint. It returns
      /// false without moving if the step is longer than the remaining distance or the point is
      /// already within minDistance. Example: (0,0) toward (3,4) gives dist 5, and step 2 moves to
      /// (1.2,1.6). Only the distance before the step is checked, so dist 5, step 2 and minDistance
      /// 4 still moves and ends at 3.
      /// </summary>
      bool moveTo(tagPoint myPoint, tagPoint targetPoint, double moveStep, double minDistance)
      {
        double xDist = targetPoint.xRole - myPoint.xRole;
        double yDist = targetPoint.yRole - myPoint.yRole;
        double dist = Misc.sqrt(xDist * xDist + yDist * yDist);
        if (moveStep > dist || minDistance > dist)
        {
          return false;
        }
        myPoint.xRole += xDist / dist * moveStep;
        myPoint.yRole += yDist / dist * moveStep;
        return true;
      }
      /// <summary>
      /// Uses the role's SkillInfo record for this tick, from skillInfoGen, and stamps the cast
      /// skill's id and its rolled cooldown start on the caster part.
      /// </summary>
      static SkillInfo addSkillInfo(tagRoleInfo role, tagPvpSkillInfo skill, int tickNum, int skillCdStart)
      {
        var skillInfo = role.skillInfoGen(tickNum);
        var roleInfo = skillInfo.aRoleInfo;
        roleInfo.skillId = skill.skillID;
        roleInfo.cdTime = skillCdStart;
        return skillInfo;
      }

      /// <summary>
      /// Appends a new impact entry on every call, so a role hit twice in one cast gets two
      /// entries.
      /// </summary>
      static void addImpactPoint(SkillInfo skillInfo, tagRoleInfo role, HpChangeResult hpChangeResult, bool isMainRole, CriticalType criticalType)
      {
        var impactPoint = role.impactGen();
        skillInfo.bRoleInfo.Add(impactPoint);
        impactPoint.shieldChange = hpChangeResult.ShieldChange;
        impactPoint.hpChange = hpChangeResult.HpChange;
        impactPoint.criticalType = criticalType;
        impactPoint.isMainRole = isMainRole;
      }

      /// <summary>
      /// Effects attach to the first impact already recorded for this role in this cast, matched by
      /// userId and roleId. A new impact entry is created only when the role took no hit, such as a
      /// role that was only buffed.
      /// </summary>
      static void addEffectInfo(SkillInfo skillInfo, tagRoleInfo role, QyEffect.EffectData effectData)
      {
        var impactPoint = skillInfo.bRoleInfo.Find(x => x.userId == role.UserId && x.roleId == role.RoleId);
        if (impactPoint == null)
        {
          impactPoint = role.impactGen();
          skillInfo.bRoleInfo.Add(impactPoint);
        }
        impactPoint.effects.Add(effectData);
      }

      /// <summary>
      /// Picks uniformly among the living roles of the given users. The target is cleared first, so
      /// if none is alive it stays null and no random draw is spent.
      /// </summary>
      void chooseTargetRole(tagRoleInfo srcRole, tagUserInfo[] users)
      {
        srcRole.targetRole = null;
        var roles = new List<tagRoleInfo>();
        foreach (var user in users)
        {
          foreach (var role in user.Roles)
          {
            if (!role.IsDead)
            {
              roles.Add(role);
            }
          }
        }

        if (roles.Count == 0)
        {
          return;
        }

        int randIndex = myRandomCompute(roles.Count);
        srcRole.targetRole = roles[randIndex];
        // A newly chosen target starts with isAttack reset.
        srcRole.isAttack = false;
      }

      /// <summary>
      /// Ratio is the summed extra damage multiplier from every critical roll that succeeded.
      /// MixType has bit (1 &lt;&lt; type) set for each of those types.
      /// </summary>
      class CriticalInfo
      {
        double ratio = 0;
        uint mixType = 0;
        public double Ratio
        {
          get
          {
            return ratio;
          }
          set
          {
            ratio = value;
          }
        }

        public CriticalType Type
        {
          get
          {
            return GetMaxType(MixType);
          }
        }

        public uint MixType
        {
          get
          {
            return mixType;
          }

          set
          {
            mixType = value;
          }
        }

        /// <summary>
        /// Scans from HeadStrike downward and returns the first type whose flag is not above
        /// typeMix, which is the highest set bit. For example, with the bits for types numbered 1
        /// and 3 set, the mix is 10, and 10 &gt;= 8 returns type 3.
        /// </summary>
        public static CriticalType GetMaxType(uint typeMix)
        {
          for (var i = CriticalType.HeadStrike; i > CriticalType.None; --i)
          {
            uint flag = (uint)1 << (int)i;
            if (typeMix >= flag)
            {
              return i;
            }
          }
          return CriticalType.None;
        }
      }

      /// <summary>
      /// Makes four independent rolls in a fixed order (Thump, Critcal, CritcalStrike, HeadStrike),
      /// and each roll consumes one draw. Several can succeed in the same hit, and their bonuses
      /// add up. The target resists all four with CritcalResist plus Tenacity, scaled by a per-type
      /// ratio.
      /// </summary>
      CriticalInfo getCriticalInfo(tagCommonProp prop, tagCommonProp targetProp)
      {
        double extraAttackMulti = 0;
        int criticalResist = targetProp.CritcalResist + targetProp.Tenacity;
        uint criticalTypeMix = 0;

        var p = prop;
        var o = Options;
        addCriticalInfo(getCriticalRatio(p.Thump, p.ThumpRate, o.ThumpResistRatio, o.ThumpDamageRatio, criticalResist), CriticalType.Thump, ref extraAttackMulti, ref criticalTypeMix);
        addCriticalInfo(getCriticalRatio(p.Critcal, p.CritcalRate, o.CritcalResistRatio, o.CritcalDamageRatio, criticalResist), CriticalType.Critcal, ref extraAttackMulti, ref criticalTypeMix);
        addCriticalInfo(getCriticalRatio(p.CritcalStrike, p.CritcalStrikeRate, o.CritcalStrikeResistRatio, o.CritcalStrikeDamageRatio, criticalResist), CriticalType.CritcalStrike, ref extraAttackMulti, ref criticalTypeMix);
        addCriticalInfo(getCriticalRatio(p.HeadStrike, p.HeadStrikeRate, o.HeadStrikeResistRatio, o.HeadStrikeDamageRatio, criticalResist), CriticalType.HeadStrike, ref extraAttackMulti, ref criticalTypeMix);

        return new CriticalInfo
        {
          Ratio = extraAttackMulti,
          MixType = criticalTypeMix
        };
      }

      double getCriticalRatio(int prop, int probability, double resistRatio, double damageRatio, int criticalResist)
      {
        // Example: prop 300, probability 200, criticalResist 400 and resistRatio 0.5 give 300.
        // isTriggered then compares that value against a draw bounded by RandomTop, such as 1000.
        int criticalValue = prop + probability - (int)(criticalResist * resistRatio);
        bool critical = isTriggered(criticalValue);
        // A successful roll yields damageRatio - 1, so a damageRatio of 1.5 adds 0.5. A
        // damageRatio at or below 1 yields no bonus, and addCriticalInfo then sets no bit.
        return critical ? damageRatio - 1 : 0;
      }

      void addCriticalInfo(double temp, CriticalType criticalType, ref double extraAttackMulti, ref uint criticalTypeMix)
      {
        // Only a positive bonus counts, so failed rolls and non-positive ratios leave both the
        // multiplier and the type bits untouched.
        if (temp > 0)
        {
          extraAttackMulti += temp;
          uint flag = (uint)1 << (int)criticalType;
          criticalTypeMix = criticalTypeMix | flag;
        }
      }

      /// <summary>
      /// Because of the &amp;&amp;, the TriggerChance draw is spent only for templates that accept
      /// this role as a target. A template may return null even after triggering, and nothing is
      /// added in that case. The effects returned are also the ones stored on the role.
      /// </summary>
      public List<tagEffect> ApplyEffects(tagRoleInfo targetRole, tagPvpSkillInfo skillInfo, tagRoleInfo srcRole, tagRoleInfo mainTargetRole)
      {
        var triggerEffects = new List<tagEffect>();
        foreach (var effectTemplate in skillInfo.EffectTemplates)
        {
          if (effectTemplate.RoleIsTarget(targetRole, srcRole, mainTargetRole) && isTriggered(effectTemplate.TriggerChance))
          {
            var effect = effectTemplate.TriggerOn(srcRole, targetRole, this);
            if (effect != null)
            {
              targetRole.AddEffect(effect);
              triggerEffects.Add(effect);
            }
          }
        }
        return triggerEffects;
      }

      int randomSkillCd(tagRoleInfo srcRole, tagPvpSkillInfo skillInfo, tagCommonProp prop)
      {
        // The adjustment is drawn uniformly across -range to +range units. Example: a range of 2
        // gives cdTop 5 and a draw of 0 to 4, so the adjustment is -2 to 2. With a unit value of
        // 100, durationAdjust falls between -200 and 200.
        int cdTop = Options.SkillCDAlterRange * 2 + 1;
        int randVal = myRandomCompute(cdTop);
        int adjustLengthUnit = randVal - Options.SkillCDAlterRange;
        float durationAdjust = adjustLengthUnit * (float)Options.SkillCDAlterUnitValue;

        int cdStart = srcRole.SkillCdStart(skillInfo, prop, durationAdjust);

        return cdStart;
      }

      /// <summary>
      /// Order matters for the random sequence: the cooldown draw comes before any damage or
      /// critical draws. The display record is created before targets are resolved, and damage is
      /// applied to every target before any effect is rolled.
      /// </summary>
      public void ApplySkill(tagRoleInfo srcRole, tagRoleInfo mainTargetRole, tagPvpSkillInfo skillInfo, int tickNum)
      {
        var srcProp = srcRole.TotalProps(skillInfo.AtkType, skillInfo);
        // The skill's flat AtkValue is added to the caster's attack once here. Defense is
        // subtracted separately for each target in applySkill.
        int skillAddAttackValue = srcProp.DamageProp.Attack + skillInfo.AtkValue;
        // 释放技能 & 计算CD开始时间
        int skillCdStart = randomSkillCd(srcRole, skillInfo, srcProp);

        srcRole.SkillPlayStart(skillInfo);
        srcRole.SetCastingSkill(skillInfo, mainTargetRole, mainTargetRole.Pos);
        // Only active skills retarget the caster's auto-attack. Passive skills cast through
        // CastSkill leave it unchanged.
        if (skillInfo.IsActiveSkill && srcRole.CanSetTarget(mainTargetRole))
        {
          srcRole.SetAttackTarget(mainTargetRole);
        }

        // 记录显示信息
        var skillInfoRet = addSkillInfo(srcRole, skillInfo, tickNum, skillCdStart);

        var targetRoles = findTargetRoles(srcRole, mainTargetRole, skillInfo, tickNum);
        // A self-targeted skill applies damage or impact once to the caster. The roles in scope
        // still receive effect rolls below.
        if (skillInfo.TargetIsUser)
        {
          applySkill(srcRole, srcRole, mainTargetRole, skillInfo, srcProp, skillAddAttackValue, skillInfoRet);
        }
        else // others
        {
          foreach (var role in targetRoles)
          {
            // enemy
            if (skillInfo.TargetIsEnemy && srcRole.CanSetTarget(role))
            {
              applySkill(role, srcRole, mainTargetRole, skillInfo, srcProp, skillAddAttackValue, skillInfoRet);
            }
            if (skillInfo.TargetIsRoleOfSameUser && srcRole.IsTeammate(role))
            {
              applySkill(role, srcRole, mainTargetRole, skillInfo, srcProp, skillAddAttackValue, skillInfoRet);
            }
          }
        }

        // handle effects
        foreach (var role in targetRoles)
        {
          var triggerEffects = ApplyEffects(role, skillInfo, srcRole, mainTargetRole);
          foreach (var x in triggerEffects)
          {
            addEffectInfo(skillInfoRet, role, x.Data);
          }
        }
      }

      /// <summary>
      /// Returns every role in InputData, in VisitAll order, that the caster's CanScope accepts for
      /// this skill and tick.
      /// </summary>
      List<tagRoleInfo> findTargetRoles(tagRoleInfo srcRole, tagRoleInfo mainTargetRole, tagPvpSkillInfo skill, int tickNum)
      {
        var roles = new List<tagRoleInfo>();
        InputData.VisitAll((user, role) =>
        {
          if (srcRole.CanScope(mainTargetRole, role, skill, tickNum))
          {
            roles.Add(role);
          }
        });
        return roles;
      }

      /// <summary>
      /// Example: attack 500 plus skill 100 is 600, and defense 200 leaves 400. A critical bonus of
      /// 0.5 gives 600, UpPercent 0.1 gives 660 and DownPercent 0.2 gives 528. A level draw of 5
      /// makes 533, and LastAlterRatio 0 keeps 533, which is then truncated to int.
      /// </summary>
      void applySkill(tagRoleInfo targetRole, tagRoleInfo srcRole, tagRoleInfo mainTargetRole, tagPvpSkillInfo skillInfo,
        tagTotalProp srcProp, int skillAddAttackValue, SkillInfo skillInfoRet)
      {
        bool mainTarget = targetRole == mainTargetRole;
        // NoDamage skills still record a zero impact, so the target appears in playback. No
        // critical or level draws are consumed for them.
        if (skillInfo.NoDamage)
        {
          addImpactPoint(skillInfoRet, targetRole, HpChangeResult.Zero, mainTarget, CriticalType.None);
          return;
        }

        var targetProp = targetRole.TotalProps(skillInfo.AtkType, null);
        int defenseValue = targetProp.DamageProp.Defense;

        // calc
        int atkValue = Math.Max(skillAddAttackValue - defenseValue, 0);
        CriticalInfo criticalInfo = getCriticalInfo(srcProp, targetProp);
        double damage = atkValue * (1 + criticalInfo.Ratio);
        double damage2 = damage * (1 + srcProp.DamageProp.UpPercent);
        double damage3 = damage2 * (1 - targetProp.DamageProp.DownPercent);
        double damage4 = damage3;

        // The level roll is bounded by 1 and Level, and a Level of zero or less falls back to 1.
        int randomDamage = myRandomCompute(1, srcRole.Level > 0 ? srcRole.Level : 1);
        double damageFinal = damage4 + randomDamage;
        double damageWouldUsed = damageFinal * (1 + skillInfo.LastAlterRatio);
        int damageUsed = (int)damageWouldUsed;
        // damage

        // effect infos
        var hpChangeResult = targetRole.ChangeHp(damageUsed);
        addImpactPoint(skillInfoRet, targetRole, hpChangeResult, mainTarget, criticalInfo.Type);

        // Death is reported only if the role is dead after this hit and the hit lowered its HP. A
        // hit fully absorbed by shield does not report death here.
        if (targetRole.IsDead && hpChangeResult.HpChange < 0)
        {
          OnRoleDie(targetRole, srcRole, skillInfo, null);
        }
        if (criticalInfo.MixType != 0)
        {
          srcRole.OnCriticalTypeOccur(skillInfo, criticalInfo.MixType);
        }

        // Output hooks fire if the hit removed either HP or shield.
        if (hpChangeResult.HpChange < 0 || hpChangeResult.ShieldChange < 0)
        {
          srcRole.OnSkillOutput(targetRole, skillInfo, hpChangeResult);
        }
      }
      #endregion

      /// <summary>
      /// If the kept target fails the range check, or the skill is not a current-HP enemy skill,
      /// skill.GetTarget decides the target. The result may be null.
      /// </summary>
      tagRoleInfo getAttackTarget(tagRoleInfo roleInfo, FightInput fightInfo, tagPvpSkillInfo skill, int tickNum)
      {
        tagRoleInfo target = null;
        // For enemy skills aimed by current HP, the current target is kept while it still
        // qualifies, so the role does not flip targets every tick.
        if (skill.TargetIsEnemy && skill.TargetCondition == PvPTargetCondition.TopCurHp)
        {
          target = roleInfo.targetRole;
          if (target != null && !roleInfo.IsInRange(target, skill, tickNum))
          {
            target = null;
          }
        }
        if (target == null)
        {
          target = skill.GetTarget(roleInfo, fightInfo, tickNum);
        }

        return target;
      }

      tagRoleInfo getSkillTarget(tagRoleInfo role, FightInput fightInfo, tagPvpSkillInfo skill, int tickNum)
      {
        // A silenced role can still use its normal skill. Passive skills and skills whose cooldown
        // is not ready never get a target here.
        if (skill == null || skill.IsInvalid || (role.IsSilence && !role.IsNormalSkill(skill)) || !skill.CdOk || !skill.IsActiveSkill)
        {
          return null;
        }
        var target = getAttackTarget(role, fightInfo, skill, tickNum);
        return target;
      }

      #region 移动
      /// <summary>
      /// The move distance is MoveSpeed times the elapsed milliseconds divided by 1000. Example:
      /// speed 300 over 100 ms moves 30. The role stops approaching once it is within
      /// MinSkillDistance of its target.
      /// </summary>
      void moveToEnemy(FightInput fightInfo, tagRoleInfo roleInfo, int skillIndex, int fromLastTimeInMillisecond)
      {
        if (!roleInfo.IsEnemyRoleValid)
        {
          return;
        }

        var enemy = roleInfo.targetRole;
        double distMove = roleInfo.MoveSpeed * fromLastTimeInMillisecond / 1000d;
        int minDist = roleInfo.MinSkillDistance;

        var moveOk = moveTo(roleInfo.Pos, enemy.Pos, distMove, minDist);
        if (moveOk)
        {
          var moveSkillInfo = roleInfo.skillInfoGen(skillIndex);
        }
      }
      #endregion

      internal bool trySkill(tagRoleInfo role, tagPvpSkillInfo skillInfo)
      {
        // Uses the fight's current TickNum, so it is meant to be called while a tick is running.
        var target = getSkillTarget(role, InputData, skillInfo, TickNum);
        if (target != null)
        {
          ApplySkill(role, target, skillInfo, TickNum);
          return true;
        }
        return false;
      }

      /// <summary>
      /// Casts a skill for its trigger, which has already checked CD, play time and chance, so
      /// unlike trySkill a passive (non-active) skill is cast too. Without a target nothing happens.
      /// </summary>
      internal void CastSkill(tagRoleInfo role, tagPvpSkillInfo skillInfo)
      {
        var target = getAttackTarget(role, InputData, skillInfo, TickNum);
        if (target != null)
        {
          ApplySkill(role, target, skillInfo, TickNum);
        }
      }

      /// <summary>
      /// Tries skills in list order and casts the first one that finds a target, so each role casts
      /// at most one skill per tick.
      /// </summary>
      tagPvpSkillInfo roleRunOnSkill(FightInput fightInfo, tagRoleInfo roleInfo, int skillIndex, int fromLastTimeInMillisecond)
      {
        foreach (var skillInfo in roleInfo.Skills)
        {
          if (trySkill(roleInfo, skillInfo))
          {
            return skillInfo;
          }
        }

        return null;
      }

      /// <summary>
      /// Collects every non-normal skill that currently has a target and casts one of them, chosen
      /// uniformly. The normal skill is used only if none qualifies. If several skills count as
      /// normal, the last one is used. skillIndex carries the tick number here.
      /// </summary>
      tagPvpSkillInfo roleRunOnSkillLimit(FightInput fightInfo, tagRoleInfo roleInfo, int skillIndex, int fromLastTimeInMillisecond)
      {
        var otherSkillList = new List<SkillAndTarget>();
        tagPvpSkillInfo normalSkill = null;
        foreach (var skill in roleInfo.Skills)
        {
          if (roleInfo.IsNormalSkill(skill))
          {
            normalSkill = skill;
            continue;
          }

          var target = getSkillTarget(roleInfo, fightInfo, skill, skillIndex);
          if (target != null)
          {
            otherSkillList.Add(SkillAndTarget.Create(skill, target));
          }
        }

        // try other first
        if (otherSkillList.Count > 0)
        {
          // This draw is consumed only when at least one candidate exists.
          int skillIndex2 = myRandomCompute(otherSkillList.Count);
          var r = otherSkillList[skillIndex2];
          ApplySkill(roleInfo, r.Target, r.Skill, skillIndex);
          return r.Skill;
        }

        // When no normal skill exists, normalSkill is null and getSkillTarget returns null, so
        // nothing is cast.
        var target2 = getSkillTarget(roleInfo, fightInfo, normalSkill, skillIndex);
        if (target2 != null)
        {
          ApplySkill(roleInfo, target2, normalSkill, skillIndex);
          return normalSkill;
        }

        return null;
      }

      void eachRolePathfindingLoop(FightInput inputData, tagRoleInfo roleInfo, int skillIndex, int fromLastTimeInMillisecond)
      {
        // A role without a valid enemy target spends its whole turn choosing one from the enemy
        // users, and it neither casts nor moves until the next tick.
        if (!roleInfo.IsEnemyRoleValid)
        {
          chooseTargetRole(roleInfo, InputData.GetEnemyUser(roleInfo));
          return;
        }

        tagPvpSkillInfo castedSkill = null;
        if (inputData.FightOptions.SkillCastOrder == (int)ESkillCastOrder.WithRandomOfNonNormalSkill)
        {
          castedSkill = roleRunOnSkillLimit(inputData, roleInfo, skillIndex, fromLastTimeInMillisecond);
        }
        else
        {
          castedSkill = roleRunOnSkill(inputData, roleInfo, skillIndex, fromLastTimeInMillisecond);
        }

        // Movement happens only when no skill was cast and the role is not immobilized.
        if (!(castedSkill != null || roleInfo.IsImmobilized))
        {
          moveToEnemy(inputData, roleInfo, skillIndex, fromLastTimeInMillisecond);
        }
      }

      enum runOneTickResult
      {
        Running,
        Done,
      }
      /// <summary>
      /// Returns true as soon as any one user has no living role, not only when all have died. Each
      /// such user is appended to LostUsers. Calling it again after it returned true would append
      /// those users again, but runOneTick ends the fight on the first true.
      /// </summary>
      bool isAllUserDead(FightInput fightInfo)
      {
        // collect lost user
        foreach (var user in fightInfo.Users)
        {
          if (!user.HasAliveRole())
          {
            LostUsers.Add(user.UserId);
          }
        }

        return LostUsers.Count > 0;
      }

      /// <summary>
      /// Roles act in input order, so an earlier role can kill a later one before it acts. The end
      /// check runs before and after each role's action. The third parameter is the tick length in
      /// milliseconds, which PathfindingRule passes from MillisecondsPerTick.
      /// </summary>
      runOneTickResult runOneTick(FightInput fightInfo, int tickNum, int maxTickCount)
      {
        foreach (var user in fightInfo.Users)
        {
          foreach (var role in user.Roles)
          {
            if (isAllUserDead(fightInfo))
            {
              return runOneTickResult.Done;
            }

            if (!role.IsDead)
            {
              // Casting or stunned roles skip acting but still cool down and tick their effects
              // below.
              if (!role.SkillCasting && !role.IsStun)
              {
                eachRolePathfindingLoop(fightInfo, role, tickNum, maxTickCount);
                if (isAllUserDead(fightInfo))
                {
                  return runOneTickResult.Done;
                }
              }

              // Re-checked because the role's own action, such as a self-damaging skill, may have
              // killed it.
              if (!role.IsDead)
              {
                role.Cooldown(maxTickCount);
                role.TickEffects(tickNum, maxTickCount);
              }
              // When the role reports an HP change since its last record, a record for this tick
              // carries its current and maximum HP.
              if (role.HpChangedAfterLastSkillInfo)
              {
                var skillInfo = role.skillInfoGen(tickNum);
                skillInfo.aRoleInfo.roleBlood = role.CurHp;
                skillInfo.aRoleInfo.bloodLimit = role.MaxHp;
              }
            }
            else
            {
              if (!role.CheckNetDelay())
              {
                var skillInfo = role.skillInfoGen(tickNum);
              }
            }
          }
        }

        // This final check catches deaths caused by effect ticks on the last role processed.
        if (isAllUserDead(fightInfo))
        {
          return runOneTickResult.Done;
        }

        return runOneTickResult.Running;
      }

      void processAllRole(FightInput inputData)
      {
        // Runs before the first tick and consumes one cooldown draw per skill of every role, in
        // VisitAll order. The value returned by randomSkillCd is not kept here.
        inputData.VisitAll((user, role) => ready(role));
      }

      void ready(tagRoleInfo roleInfo)
      {
        roleInfo.ForEachSkillInfo(skill =>
        {
          var skillInfo = roleInfo.TotalProps(skill.AtkType, skill);
          var cdStart = randomSkillCd(roleInfo, skill, skillInfo);
        });
      }
      #region 接口
      public int TickNum {get; private set;}
      public double MsCompute {get; private set;}
      public FightInput InputData {get; set;}
      /// <summary>
      /// Reads through to InputData, so it can only be used after InputData is set.
      /// </summary>
      internal FightOptions Options
      {
        get
        {
          return InputData.FightOptions;
        }
      }

      // input data
      public void PathfindingRule(FightInput inputData = null)
      {
        // Runs the whole fight: binds and initializes the input, records initial positions, rolls
        // the starting cooldowns, raises the start event, loops the ticks, writes final HP, raises
        // the end event and fills FightResult.
        this.InputData = inputData;
        inputData.Init(this);
        // Runs before processAllRole, so the recorded role points reflect positions before any
        // random draw or action.
        collectFightResult();

        processAllRole(InputData);

        this.FightStartHandler.Raise(this);

        this.TickNum = 0;
        int millisecondsPerTick = Options.MillisecondsPerTick;
        int maxTickCount = Options.MaxTickCount;

        // many times
        var start = DateTime.Now;

        runOneTickResult result = runOneTickResult.Running;
        while (true)
        {
          result = runOneTick(this.InputData, TickNum, millisecondsPerTick);
          ++TickNum; // This Line Must Be Put Before Break
          // TickNum counts the ticks that have run. With MaxTickCount 3, ticks 0, 1 and 2 run and
          // TickNum ends at 3. If a user dies in tick 0, TickNum ends at 1.
          if (TickNum >= maxTickCount || result != runOneTickResult.Running)
          {
            break;
          }
        }

        this.FightEndHandler.Raise(this);

        // Every role gets a closing record at the index after the last tick, holding its final and
        // maximum HP.
        endupMaxHp(InputData, TickNum);

        var end = DateTime.Now;
        var interval = end - start;
        // This is wall-clock time for the tick loop and the end handler, not simulated fight time.
        MsCompute = interval.TotalMilliseconds;
        collectFightData();
      }

      static void endupMaxHp(FightInput inputData, int tickNum)
      {
        inputData.VisitAll((user, role) =>
        {
          var skillInfo = role.skillInfoGen(tickNum);
          var roleInfo = skillInfo.aRoleInfo;
          roleInfo.roleBlood = role.CurHp;
          roleInfo.bloodLimit = role.MaxHp;
        });
      }

      void printResult(int tickNum, double msCompute)
      {
        QyConsole.WriteLine(string.Empty);
        QyConsole.WriteLine("  tickNum: {0}, total milliseconds: {1}", tickNum, msCompute);
      }

      internal bool isTriggered(int ratio)
      {
        // The draw uses bounds 0 and RandomTop, so ratio is a chance expressed on the RandomTop
        // scale.
        int val = myRandomCompute(Options.RandomTop);
        var ret = val < ratio;
        return ret;
      }
      int myRandomCompute(int min, int max)
      {
        var ret = _random.Next(min, max);
        // Every draw is logged in order, so two runs can be compared draw by draw to find where
        // they diverge.
        RandomValues.Add(ret);
        return ret;
      }
      int myRandomCompute(int max)
      {
        return myRandomCompute(0, max);
      }

      public List<int> RandomValues { get; private set; }
      #region fight result
      void collectFightResult()
      {
        // Builds one role point per role, in user and role input order.
        this.FightResult.roleInfo.rolePointInfo = new List<rolePoint> { };
        var rolePointInfo = this.FightResult.roleInfo.rolePointInfo;
        foreach (var user in InputData.Users)
        {
          var userId = user.UserId;
          foreach (var role in user.Roles)
          {
            var roleInfo = role;
            var roleId = role.RoleId;
            var actionGo = roleInfo.rolePointGen();
            this.FightResult.roleInfo.rolePointInfo.Add(actionGo);
          }
        }
      }

      void collectFightData()
      {
        // The lost users are those recorded by isAllUserDead when the loop ended. The list is
        // empty if the fight ran out of ticks.
        this.FightResult.LostUsers = LostUsers;
        this.FightResult.AttackScene = new AttackScene();
        var attackAction = this.FightResult.AttackScene.attackAction;
        foreach (var user in InputData.Users)
        {
          var userId = user.UserId;
          foreach (var role in user.Roles)
          {
            // Adds one AttackAction per role in input order, carrying that role's accumulated
            // skill records for playback.
            var attackActionRole = new AttackAction();
            attackAction.Add(attackActionRole);
            attackActionRole.skillInfos = role.skillInfos;
          }
        }
      }
      #endregion
      #endregion

      /// <summary>
      /// Pairs a candidate skill with the target it resolved, so roleRunOnSkillLimit can cast the
      /// chosen skill without resolving its target again.
      /// </summary>
      public class SkillAndTarget
      {
        public tagPvpSkillInfo Skill;
        public tagRoleInfo Target;
        public SkillAndTarget(tagPvpSkillInfo skill, tagRoleInfo target)
        {
          Skill = skill;
          Target = target;
        }

        public static SkillAndTarget Create(tagPvpSkillInfo skill, tagRoleInfo target)
        {
          return new SkillAndTarget(skill, target);
        }
      }
    }
  }
