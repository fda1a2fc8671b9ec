/*
 * Holds one PvP skill's configuration as packed int arrays and turns it into the runtime state
 * used in a fight. The constructor sets a default cooldown pair and empty cooldown and play-time
 * trackers. Init must then be called with the Fight before use: it rebuilds the trackers from the
 * decoded cooldown and play time, creates the trigger from PvPTrigger, and builds the effect
 * templates. After Init, CollectRoleBasicValues and CollectTransAdd fold the skill's crit, damage
 * and transfer bonuses into a role's property objects, and GetTarget picks one target from the
 * fight input. Positions in the packed arrays are read through the accessors in the companion
 * partial file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Newtonsoft.Json;

using PvpFight35.QySkill;
using PvpFight35.QyEffect;

namespace PvpFight35
{
    public partial class tagPvpSkillInfo
    {
        /// <summary>
        /// 战斗技能初始化
        /// </summary>
        public tagPvpSkillInfo()
        {
            // This runs inside the constructor, so any property values assigned afterwards, for
            // example by an object initializer, replace the default PvPCD set here.
            InitBasicValue();
        }

        /// <summary>
        /// 技能ID  [Skill 的id]
        /// </summary>
        public int skillID
        {
            get;
            set;
        }
        /// <summary>
        /// 攻击类型 atkType:int, AtkValue:int
        /// </summary>
        public int[] PvPAtk
        {
            get;
            set;
        }
        /// <summary>
        /// 施放范围
        /// </summary>
        public int PvPDistance
        {
            get;
            set;
        }
        /// <summary>
        /// 目标对象
        /// </summary>
        public int[] PvPTarget
        {
            get;
            set;
        }
        /// <summary>
        /// 效果范围 ， 延用之前的，  （这是用来填充Temporay 的技能组）
        /// </summary>
        public int[] PvPScope
        {
            get;
            set;
        }
        /// <summary>
        /// 冷却时间类型, 秒数 [CdType:int, CdValue:int]    cd  cd_type （用来交给程序的技能组）
        /// </summary>
        public int[] PvPCD
        {
            get;
            set;
        }
        /// <summary>
        /// 触发几率
        /// </summary>
        public int PvPRate
        {
            get;
            set;
        }
        /// <summary>
        /// 触发CD
        /// </summary>
        public int[] PvPTrigger
        {
            get;
            set;
        }
        /// <summary>
        /// 持续时间
        /// </summary>
        public int PvPPlayTime
        {
            get;
            set;
        }
        /// <summary>
        /// 普通属性加成
        /// </summary>
        public int[] PvPType1
        {
            get;
            set;
        }
        /// <summary>
        /// 抗性属性加成
        /// </summary>
        public int[] PvPType2
        {
            get;
            set;
        }
        /// <summary>
        /// 状态改变
        /// </summary>
        public int[] PvPType3
        {
            get;
            set;
        }
        /// <summary>
        /// 触发事件
        /// </summary>
        public int[] PvPType4
        {
            get;
            set;
        }
        /// <summary>
        /// DOT效果
        /// </summary>
        public int[] PvPType5
        {
            get;
            set;
        }
        /// <summary>
        /// 普通伤害加成
        /// </summary>
        public int[] PvPDamgType1
        {
            get;
            set;
        }
        /// <summary>
        /// 特殊伤害
        /// </summary>
        public int[] PvPDamgType2
        {
            get;
            set;
        }
        /// <summary>
        /// DOT伤害
        /// </summary>
        public int[] PvPDamgType3
        {
            get;
            set;
        }
        /// <summary>
        /// 普通强化效果
        /// </summary>
        public int[] PvPCondition1
        {
            get;
            set;
        }
        /// <summary>
        /// 触发强化效果
        /// </summary>
        public int[] PvPCondition2
        {
            get;
            set;
        }
        /// <summary>
        /// 隐藏特殊效果
        /// </summary>
        public int[] PvPCondition3
        {
            get;
            set;
        }
        /// <summary>
        /// [mode:int, Value:int]     伤害值加成： 固定值加成， 比例加成
        /// </summary>
        public int[] PvPDamageAdd
        {
            get;
            set;
        }
        /// <summary>
        /// [ PvPTransAddProp, PvPTransAddMode, PvPTransAddRule, TransAddValue ]       [属性改变类型:int, 数值改变方式:int, 支配属性，规则:int, 改变数值:int]
        /// </summary>
        public int[] PvPTransAdd
        {
            get;
            set;
        }
        /// <summary>
        /// 暴击加成
        /// </summary>
        public int[] PvPCritAdd
        {
            get;
            set;
        }

        /// <summary>
        /// [ 扩展功能 ]  动态
        /// </summary>
        public EffectData[] EffectDatas
        {
            get;
            set;
        }

        private void InitBasicValue()
        {
            // Index 0 is read by CdType as the cooldown type and index 1 by CdMilliseconds as the
            // length, so this default is a 2000 ms cooldown until PvPCD is assigned.
            PvPCD = new int[] { 1, 2000 };

            skillCdInfo = new SkillCdInfo();
            playTimeInfo = new SkillPlayTimeInfo();
        }

        /// <summary>
        /// Call this only after every configuration property is set. It copies CdType,
        /// CdMilliseconds and PvPPlayTime into new trackers and builds templates from the arrays as
        /// they are now, so later changes to those arrays take effect only after Init runs again.
        /// It also sets Fight, whose Options are read by the Percent paths of
        /// CollectRoleBasicValues and CollectTransAdd.
        /// </summary>
        public void Init( Fight fight )
        {
            this.Fight = fight;
            skillCdInfo = new SkillCdInfo { type = CdType, skillCdNum = CdMilliseconds };
            playTimeInfo = new SkillPlayTimeInfo { pvPPlayTimeNum = PvPPlayTime };
            // RegisterTrigger and UnregisterTrigger both do nothing while Trigger is null, which
            // is also its state before Init.
            Trigger = SkillTrigger.Create( PvPTrigger );
            CreateEffectTemplates();
        }

        /// <summary>
        /// 注册触发 （触发类技能才用到)
        /// </summary>
        public void RegisterTrigger( Fight fight, tagRoleInfo roleInfo )
        {
            if ( Trigger != null )
            {
                Trigger.RegisterTrigger( fight, roleInfo, this );
            }
        }

        /// <summary>
        /// 取消触发 （触发类技能才用到)
        /// </summary>
        public void UnregisterTrigger()
        {
            if ( Trigger != null )
            {
                Trigger.UnregisterTrigger();
            }
        }

        /// <summary>
        /// 修正角色战斗基本参数
        /// </summary>
        public void CollectRoleBasicValues( tagCommonProp commonProps, IDamageProp damageProps )
        {
            // Each bonus block runs only when its array is present, so a missing array leaves the
            // props untouched. A present array with an unknown type code is reported through
            // GotInvalid and also changes nothing.
            if ( PvPCritAdd != null )
            {
                switch ( CritAddType )//暴击加成
                {
                    case PvPCritAddType.ThumpRate:
                        // The crit ratio is added as the raw configured int, with no RatioToDouble
                        // conversion as in the damage Percent case.
                        commonProps.ThumpRate += CritAddRatio;
                        break;
                    case PvPCritAddType.CritcalRate:
                        commonProps.CritcalRate += CritAddRatio;
                        break;
                    case PvPCritAddType.CritcalStrikeRate:
                        commonProps.CritcalStrikeRate += CritAddRatio;
                        break;
                    case PvPCritAddType.HeadStrikeRate:
                        commonProps.HeadStrikeRate += CritAddRatio;
                        break;
                    default:
                        QyUtlity.QyConsole.GotInvalid( MethodBase.GetCurrentMethod(), QyUtlity.NameOf.Property( () => CritAddType ), CritAddType );
                        break;
                }
            }
            if ( PvPDamageAdd != null )
            {
                switch ( DamageAddMode ) //伤害加成
                {
                    case PvpAddMode.Value:
                        // Value mode adds the configured number directly: Attack 1000 with
                        // DamageAddValue 50 becomes 1050.
                        damageProps.Attack += DamageAddValue;
                        break;
                    case PvpAddMode.Percent:
                        var x = damageProps.Attack;
                        // Scales Attack and truncates toward zero. If RatioToDouble(DamageAddValue)
                        // is 0.25, Attack 1000 becomes 1250.
                        damageProps.Attack = (int)( x * ( 1 + Fight.Options.RatioToDouble( DamageAddValue ) ) );
                        break;
                    default:
                        QyUtlity.QyConsole.GotInvalid( MethodBase.GetCurrentMethod(), QyUtlity.NameOf.Property( () => DamageAddMode ), DamageAddMode );
                        break;
                }
            }
        }

        /// <summary>
        /// Turns one of the role's total properties into extra damage. TransAddRule chooses the
        /// formula and TransAddProp chooses the source property. The result is added to
        /// prop.ExtraDamage, and the source property itself is left unchanged.
        /// </summary>
        public void CollectTransAdd( tagTotalProp prop )
        {
            Func<int, tagTotalProp, int> handler = null;

            if ( TransAddRule == PvPTransAddRule.Percent )
            {
                handler = ( value, totalProp ) =>
                    {
                        // Truncates toward zero: if RatioToDouble returns 0.1, PhysicalAttack 1234
                        // gives 123 extra damage.
                        var result = (int)( value * Fight.Options.RatioToDouble( TransAddValue ) );
                        return CollectImpl_TransAdd( result, totalProp );
                    };
            }

            if ( TransAddRule == PvPTransAddRule.Divide )
            {
                handler = ( value, totalProp ) =>
                    {
                        // Floating-point division, then truncation: PhysicalAttack 1000 with
                        // TransAddValue 3 gives 1000.0 / 3 = 333.33, which becomes 333.
                        var result = (int)( value * 1.0 / TransAddValue );
                        return CollectImpl_TransAdd( result, totalProp );
                    };
            }

            // A rule that is neither Percent nor Divide returns here silently. TransAddProp is
            // then never checked and GotInvalid is not called.
            if ( handler == null ) return;

            switch ( TransAddProp )
            {
                case PvPTransAddProp.PhysicalAttack:
                    handler( prop.PhysicalAttack, prop );
                    break;
                case PvPTransAddProp.MagiclAttack:
                    handler( prop.MagiclAttack, prop );
                    break;
                case PvPTransAddProp.PhysicalDefense:
                    handler( prop.PhysicalDefense, prop );
                    break;
                case PvPTransAddProp.MagicDefense:
                    handler( prop.MagicDefense, prop );
                    break;
                case PvPTransAddProp.HitPoint:
                    handler( prop.HitPoint, prop );
                    break;
                default:
                    QyUtlity.QyConsole.GotInvalid( MethodBase.GetCurrentMethod(), QyUtlity.NameOf.Property( () => TransAddProp ), TransAddProp );
                    break;
            }
        }

        private int CollectImpl_TransAdd( int value, tagTotalProp totalProp )
        {
            // The returned value is discarded by both handlers in CollectTransAdd. The only effect
            // is the addition to ExtraDamage.
            totalProp.ExtraDamage += value; ///SPECIAL SKILL 取消属性加成 废除换算
            return value;
        }

        /// <summary>
        /// Descending order: the result is negative when x has the larger value, so Sort puts the
        /// highest first. For CurHp 800 (x) and 500 (y), 500 - 800 = -300, so x comes first.
        /// </summary>
        private System.Comparison<tagRoleInfo> MakeCompareHandlerByRoleInfo( Func<tagRoleInfo, int> handler )
        {
            return ( x, y ) => handler( y ) - handler( x );
        }

        private System.Comparison<tagRoleInfo> MakeCompareHandlerByTotalProp( Func<tagTotalProp, int> handler )
        {
            // TotalProps is recomputed for both roles on every comparison, with atkNone and a null
            // second argument, so a sort calls it twice per comparison.
            return ( x, y ) =>
                {
                    var a = x.TotalProps( atkType.atkNone, null );
                    var b = y.TotalProps( atkType.atkNone, null );
                    return handler( b ) - handler( a );
                };
        }

        private System.Comparison<tagRoleInfo> MakeAscendingCompareHandlerByRoleInfo( Func<tagRoleInfo, int> handler )
        {
            // Ascending order, smallest first; GetTarget uses it for the default nearest-first
            // ordering.
            return ( x, y ) => handler( x ) - handler( y );
        }

        /// <summary>
        /// 获取使用技能的目标对象.  return targetOne
        /// </summary>
        public tagRoleInfo GetTarget( tagRoleInfo roleInfo, FightInput input, int me )
        {
            // Self-targeting skills return the caster straight away without scanning the input.
            if ( TargetIsUser ) return roleInfo;               //自己

            var roleInfos = new List<tagRoleInfo>();
            input.VisitAll( ( userInfo, _roleInfo ) =>  //是否本方可选，本方可选，可选距离内，对方可选
            {
                // Dead roles and roles that fail the caster's IsEnemy check are skipped for every
                // target type, so RoleOfSameUser candidates must pass IsEnemy as well.
                if ( _roleInfo.IsDead || !roleInfo.IsEnemy( _roleInfo, this, me ) ) return;
                // Enemy targets must also be in range. RoleOfSameUser targets must share the
                // caster's UserId and not be the caster, with no range check. Any other target
                // type collects nothing, so GetTarget returns null.
                if ( ( TargetType == PvPTargetType.Enemy ) && roleInfo.IsInRange( _roleInfo, this, me ) )
                {
                    roleInfos.Add( _roleInfo );
                }
                if ( ( TargetType == PvPTargetType.RoleOfSameUser ) && ( userInfo.UserId == roleInfo.UserId ) && ( _roleInfo != roleInfo ) )
                {
                    roleInfos.Add( _roleInfo );
                }
            } );

            if ( roleInfos.Count > 0 )                   //数量大于0
            {
                // Distances are multiplied by DistanceScale and truncated before comparing, so
                // close values can tie. With a scale of 10, distances 1.23 and 1.29 both become
                // 12.
                Comparison<tagRoleInfo> handler = MakeAscendingCompareHandlerByRoleInfo( p => (int)( roleInfo.GetDistance( p, me ) * input.FightOptions.DistanceScale ) ); //距离排序 

                // None and unknown condition codes keep the distance ordering. Unknown codes are
                // also reported through GotInvalid.
                switch ( TargetCondition )
                {
                    case PvPTargetCondition.None:
                        break;
                    case PvPTargetCondition.TopPhyAttack:
                        handler = MakeCompareHandlerByTotalProp( p => p.PhysicalAttack );
                        break;
                    case PvPTargetCondition.TopMagAttack:
                        handler = MakeCompareHandlerByTotalProp( p => p.MagiclAttack );
                        break;
                    case PvPTargetCondition.TopPhyDefence:
                        handler = MakeCompareHandlerByTotalProp( p => p.PhysicalDefense );
                        break;
                    case PvPTargetCondition.TopMagDefence:
                        handler = MakeCompareHandlerByTotalProp( p => p.MagicDefense );
                        break;
                    case PvPTargetCondition.TopTenacity:
                        handler = MakeCompareHandlerByTotalProp( p => p.Tenacity );
                        break;
                    case PvPTargetCondition.TopThump:
                        handler = MakeCompareHandlerByTotalProp( p => p.Thump );
                        break;
                    case PvPTargetCondition.TopCritcal:
                        handler = MakeCompareHandlerByTotalProp( p => p.Critcal );
                        break;
                    case PvPTargetCondition.TopCritcalStrike:
                        handler = MakeCompareHandlerByTotalProp( p => p.CritcalStrike );
                        break;
                    case PvPTargetCondition.TopHeadStrike:
                        handler = MakeCompareHandlerByTotalProp( p => p.HeadStrike );
                        break;
                    case PvPTargetCondition.TopCurHp:
                        handler = MakeCompareHandlerByRoleInfo( p => p.CurHp );
                        break;
                    case PvPTargetCondition.TopCoolDown:
                        handler = MakeCompareHandlerByTotalProp( p => p.CoolDown );
                        break;
                    case PvPTargetCondition.TopPhysicalDamageUp:
                        handler = MakeCompareHandlerByTotalProp( p => p.PhysicalDamageUp );
                        break;
                    case PvPTargetCondition.TopMagicDamageUp:
                        handler = MakeCompareHandlerByTotalProp( p => p.MagicDamageUp );
                        break;
                    case PvPTargetCondition.TopPhysicalDamageDown:
                        handler = MakeCompareHandlerByTotalProp( p => p.PhysicalDamageDown );
                        break;
                    case PvPTargetCondition.TopMagicDamageDown:
                        handler = MakeCompareHandlerByTotalProp( p => p.MagicDamageDown );
                        break;
                    case PvPTargetCondition.TopCritcalResist:
                        handler = MakeCompareHandlerByTotalProp( p => p.CritcalResist );
                        break;
                    default:
                        {
                            QyUtlity.QyConsole.GotInvalid( MethodBase.GetCurrentMethod(), QyUtlity.NameOf.Property( () => TargetCondition ), TargetCondition );
                            break;
                        }
                }

                // List.Sort is not stable, so among candidates with equal keys any one of them may
                // come out first.
                roleInfos.Sort( handler );

                return roleInfos[ 0 ];
            }

            // Callers get null when no role qualified.
            return null;
        }

        /// <summary>
        /// Templates for which Create returns null are dropped, so an unconfigured or unusable
        /// array adds nothing to the list.
        /// </summary>
        private void CreateOldEffectTemplate( int[] effectSource, EffectClass effectClass, List<tagEffectTemplate> templates )
        {
            var template = tagEffectTemplate.Create( effectSource, effectClass );
            if ( template != null )
            {
                templates.Add( template );
            }
        }

        private void CreateNewEffectTemplate( EffectData effectSource, List<tagEffectTemplate> templates )
        {
            // GenOldValues is called on the EffectData before Create receives it, once per Init
            // call.
            effectSource.GenOldValues();
            var template = tagEffectTemplate.Create( effectSource );
            if ( template != null )
            {
                templates.Add( template );
            }
        }

        /// <summary>
        /// Order is fixed: the five property arrays, then the three damage arrays, then the three
        /// condition arrays, then EffectDatas in array order. EffectTemplates is replaced with a
        /// new array each time.
        /// </summary>
        private void CreateEffectTemplates()
        {
            var templates = new List<tagEffectTemplate>();
            CreateOldEffectTemplate( PvPType1, EffectClass.tagEffectProperty, templates );
            CreateOldEffectTemplate( PvPType2, EffectClass.tagEffectProperty, templates );
            CreateOldEffectTemplate( PvPType3, EffectClass.tagEffectProperty, templates );
            CreateOldEffectTemplate( PvPType4, EffectClass.tagEffectProperty, templates );
            CreateOldEffectTemplate( PvPType5, EffectClass.tagEffectProperty, templates );
            CreateOldEffectTemplate( PvPDamgType1, EffectClass.tagEffectDamage, templates );
            CreateOldEffectTemplate( PvPDamgType2, EffectClass.tagEffectDamage, templates );
            CreateOldEffectTemplate( PvPDamgType3, EffectClass.tagEffectDamage, templates );
            CreateOldEffectTemplate( PvPCondition1, EffectClass.tagEffectCondition, templates );
            CreateOldEffectTemplate( PvPCondition2, EffectClass.tagEffectCondition, templates );
            CreateOldEffectTemplate( PvPCondition3, EffectClass.tagEffectCondition, templates );
            // A null EffectDatas is skipped, so a skill can rely on the packed arrays alone.
            if ( EffectDatas != null )
            {
                foreach ( var effect in EffectDatas )
                {
                    CreateNewEffectTemplate( effect, templates );
                }
            }
            EffectTemplates = templates.ToArray();
        }
    }
}
