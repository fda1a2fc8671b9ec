using System.Collections.Generic;
using System.Linq;
using PvpFight35;
using PvpFight35.QyEffect;
using Xunit;

/// <summary>
/// The PvP fight simulation, run whole through Fight.DoFight. User 1 has one role at x 0, user 2
/// its roles from x 50; every role has a physical normal attack (range 100, CD 300 ms, one target)
/// and defense 50, so attack 300 hits for 300 - 50 + 1 (level 0 draws 1 extra) = 251. Skills start
/// on CD and a tick is 30 ms, so a role's first attack lands at tick 10, the next at tick 20.
/// </summary>
public class PvpFightTests
{
    private const int Normal = 1;

    private static tagPvpSkillInfo Attack(int cdType = 0, int cdMs = 300, int scope = 1) => new tagPvpSkillInfo
    {
        skillID = Normal, PvPAtk = new[] { 1, 0 }, PvPDistance = 100, PvPTarget = new[] { 1, 0 },
        PvPScope = new[] { scope, 100 }, PvPCD = new[] { cdType, cdMs },
    };

    // A skill without damage, cast only by its trigger, that puts one effect on its target (itself
    // when target is 0, the nearest enemy when 1).
    private static tagPvpSkillInfo Triggered(int[] trigger, int target, EffectType type, int value, int existMs = 100000, int count = 1) => new tagPvpSkillInfo
    {
        skillID = 2, PvPAtk = new[] { 0, 0 }, PvPDistance = 100, PvPTarget = new[] { target, 0 },
        PvPScope = new[] { 1, 0 }, PvPCD = new[] { 0, 0 }, PvPTrigger = trigger,
        EffectDatas = new[] { new EffectData { TargetType = (int)EffectTargetType.SkillTarget, EffectType = (int)type, TriggerChance = 10000, ExistMs = existMs, Value = value, Count = count } },
    };

    private static readonly int[] AtFightStart = { 1, 10000 };

    private static tagRoleInfo Role(int attack, int hp = 1000, params tagPvpSkillInfo[] triggerOnly)
    {
        var role = new tagRoleInfo { HitPoint = hp, PhysicalAttack = attack, PhysicalDefense = 50, NormalAttackSkill = Normal };
        role.Skills.Add(Attack());
        role.TriggerOnlySkills.AddRange(triggerOnly);
        role.UseMaxHpAsInitialHp();
        return role;
    }

    private static FightInput Input(FightOptions options, tagRoleInfo a, params tagRoleInfo[] b)
    {
        a.RoleId = 1;
        for (int i = 0; i < b.Length; i++)
        {
            b[i].RoleId = i + 1;
            b[i].Pos.xRole = 50 + 10 * i;
        }
        return new FightInput
        {
            FightOptions = options,
            Users = new List<tagUserInfo> { new tagUserInfo { UserId = 1, Roles = { a } }, new tagUserInfo { UserId = 2, Roles = b.ToList() } },
        };
    }

    // No random CD or damage change, so every hit and cast tick is exact.
    private static Fight Run(tagRoleInfo a, params tagRoleInfo[] b) => Fight.DoFight(Input(new FightOptions { SkillCDAlterRange = 0 }, a, b), 1L);

    private static List<(int Tick, impactPoint Hit)> Hits(Fight fight, int action) =>
        fight.FightResult.AttackScene.attackAction[action].skillInfos.SelectMany(s => s.bRoleInfo.Select(h => (s.tickNum, h))).Where(x => x.h.hpChange != 0 || x.h.shieldChange != 0).ToList();

    private static List<(int Tick, effectPoint Effect)> EffectHpChanges(Fight fight, int action, EffectType type) =>
        fight.FightResult.AttackScene.attackAction[action].skillInfos.SelectMany(s => s.eInfo.Select(e => (s.tickNum, e))).Where(x => x.e.Data.EffectType == (int)type).ToList();

    [Fact]
    public void AWholeFightEndsWithTheWeakerUserLostAndReplaysFromItsSeed()
    {
        FightInput Make() => Input(new FightOptions(), Role(300), Role(200));

        Fight fight = Fight.DoFight(Make(), 20240501L);
        Fight again = Fight.DoFight(Make(), 20240501L);

        Assert.Equal(new[] { 2 }, fight.LostUsers);
        Assert.Equal(0, fight.InputData.Users[1].Roles[0].CurHp);
        Assert.True(fight.InputData.Users[0].Roles[0].CurHp > 0);
        Assert.True(fight.TickNum < fight.InputData.FightOptions.MaxTickCount);
        Assert.Equal(2, fight.FightResult.roleInfo.rolePointInfo.Count);
        Assert.Equal(fight.RandomValues, again.RandomValues);
        Assert.Equal(fight.TickNum, again.TickNum);
    }

    // damage and critical hits

    [Fact]
    public void DamageIsAttackOverDefenseScaledByDamageUpAndDown()
    {
        var a = Role(300);
        a.PhysicalDamageUp = 5000;
        var b = Role(200);
        b.PhysicalDefense = 100;
        b.PhysicalDamageDown = 2000;

        // 200 * 1.5 * 0.8 + 1
        Assert.Equal(-241, Hits(Run(a, b), 0)[0].Hit.hpChange);
    }

    [Theory]
    [InlineData(0, -376, CriticalType.Critcal)] // 250 * 1.5 + 1
    [InlineData(20000, -251, CriticalType.None)]
    public void ACertainCriticalHitDealsCritcalDamageRatioUnlessTenacityResistsIt(int tenacity, int hpChange, CriticalType type)
    {
        var a = Role(300);
        a.Critcal = 10000;
        var b = Role(200);
        b.Tenacity = tenacity;

        var hit = Hits(Run(a, b), 0)[0].Hit;

        Assert.Equal(hpChange, hit.hpChange);
        Assert.Equal(type, hit.criticalType);
    }

    // shields

    [Fact]
    public void AShieldTakesHitsUntilUsedUpThenHpTakesTheRest()
    {
        // 50% of max HP 1000 at fight start
        var b = Role(200, 1000, Triggered(AtFightStart, 0, EffectType.AddShieldPercent, 5000));

        var hits = Hits(Run(Role(300), b), 0);

        Assert.Equal((-251, 0), (hits[0].Hit.shieldChange, hits[0].Hit.hpChange));
        Assert.Equal((-249, -2), (hits[1].Hit.shieldChange, hits[1].Hit.hpChange));
        Assert.Equal((0, -251), (hits[2].Hit.shieldChange, hits[2].Hit.hpChange));
    }

    // suck blood

    [Theory]
    [InlineData(1, 125)] // 251 * 50%
    [InlineData(4, 41)]  // 251 * 50% * SuckBloodNonPointRatio 0.33, for an area skill
    public void SuckBloodHealsTheAttackerByAShareOfTheDamageDealt(int scope, int healed)
    {
        var a = Role(300, 1000, Triggered(AtFightStart, 0, EffectType.SuckBlood, 5000));
        a.Skills[0] = Attack(scope: scope);
        a.SetInitialHp(500);

        var fight = Run(a, Role(200));

        var heal = EffectHpChanges(fight, 0, EffectType.SuckBlood)[0];
        Assert.Equal(10, heal.Tick);
        Assert.Equal(healed, heal.Effect.hpChange);
    }

    // skill cooldowns

    [Theory]
    [InlineData(0, new[] { 20, 40, 60 })] // Steady: 600 ms
    [InlineData(1, new[] { 10, 20, 30 })] // NonSteady: 600 ms less CoolDown 50%
    public void ASkillIsCastAgainOnlyWhenItsCooldownIsOver(int cdType, int[] castTicks)
    {
        var a = Role(300);
        a.Skills[0] = Attack(cdType, 600);
        a.CoolDown = 5000;

        Assert.Equal(castTicks, Hits(Run(a, Role(200, 10000)), 0).Take(3).Select(x => x.Tick));
    }

    [Fact]
    public void ASkillCdEffectRescalesTheTargetsCooldown()
    {
        // on the enemy's normal attack (slot 4), twice its 300 ms
        var b = Role(200, 1000, Triggered(AtFightStart, 1, EffectType.SkillCd, 4, 30, 20000));

        Assert.Equal(20, Hits(Run(Role(300), b), 0)[0].Tick);
    }

    /// <summary>
    /// An effect over time of Count 3 and 901 ms hits every 300 ms (10 ticks), three times, and
    /// not once more when it runs out.
    /// </summary>
    [Fact]
    public void AnEffectOverTimeHitsCountTimesAndNotAgainWhenItRunsOut()
    {
        var b = Role(200, 1000, Triggered(AtFightStart, 0, EffectType.CurHpValue, 10, 901, 3));

        Assert.Equal(new[] { 9, 19, 29 }, EffectHpChanges(Run(Role(300), b), 1, EffectType.CurHpValue).Select(x => x.Tick));
    }

    /// <summary>
    /// A sector skill hits its main target off the axis, at (50, 13) where the angle's cosine
    /// rounds just above 1.
    /// </summary>
    [Fact]
    public void ASectorSkillHitsItsMainTargetOffTheAxis()
    {
        var a = Role(300);
        a.Skills[0] = Attack(scope: 3);
        var b = Role(200);
        b.Pos.yRole = 13;

        Assert.Equal((10, -251), Hits(Run(a, b), 0).Select(x => (x.Tick, x.Hit.hpChange)).FirstOrDefault());
    }

    // HP-jump triggers

    [Fact]
    public void AnHpJumpDownSkillFiresEachTimeHpFallsBelowItsThresholdButNotWhileItStaysBelow()
    {
        // heal 10 when HP drops below 50%: 1000, 749, 498 (+10), 257 (+10), 16, dead
        var b = Role(200, 1000, Triggered(new[] { 2, 10000, 5000 }, 0, EffectType.CurHpValue, 10, 0));

        var fight = Run(Role(300), b);

        Assert.Equal(new[] { (20, 10), (30, 10) }, EffectHpChanges(fight, 1, EffectType.CurHpValue).Select(x => (x.Tick, x.Effect.hpChange)));
        Assert.Equal(new[] { 2 }, fight.LostUsers);
    }

    // role death ending the fight

    [Fact]
    public void TheFightGoesOnUntilAUserHasNoLivingRoleAndADeadRoleIsRecordedOnce()
    {
        var fight = Run(Role(300), Role(10, 300), Role(10, 300));

        var roles = fight.InputData.Users[1].Roles;
        Assert.All(roles, r => Assert.Equal(0, r.CurHp));
        Assert.Equal(new[] { 2 }, fight.LostUsers);
        var hits = Hits(fight, 0);
        Assert.Equal(4, hits.Count);
        Assert.Equal(hits[3].Tick + 1, fight.TickNum);
        // The first to die (action index = its role id): once when it died, once in the closing
        // HP record.
        var firstDead = fight.FightResult.AttackScene.attackAction[hits[1].Hit.roleId];
        Assert.Equal(2, firstDead.skillInfos.Count(s => s.aRoleInfo.roleBlood == 0));
    }
}
