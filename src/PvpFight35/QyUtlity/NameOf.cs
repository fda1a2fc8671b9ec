/*
 * Produces names of types, methods and members as strings from live objects, reflection handles or
 * expression trees, so log text follows renames. QyConsole uses TypeMethod to prefix its
 * invalid-input messages.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace PvpFight35.QyUtlity
{
    /// <summary>
    /// 名称可重构
    /// </summary>
    public static class NameOf
    {
        public static string Type<T>(T t)
        {
            // Uses the runtime type, not T, so a derived value reports its own class, and a null t
            // throws.
            return t.GetType().Name;
        }

        public static string Type(MethodBase m)
        {
            return m.DeclaringType.Name;
        }

        public static string Method(MethodBase m)
        {
            return m.Name;
        }

        public static string TypeMethod(MethodBase m)
        {
            return $"{Type(m)}.{Method(m)}";
        }

        public static string Property<TSource>(Expression<Func<TSource>> action)
        {
            // Only a member access body qualifies; a captured local such as e in PropertyTest also
            // arrives as a MemberExpression and yields its own name, while anything else throws.
            if (action.Body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException("You must pass a lambda of the form: '() => Class.Property' or '() => object.Property'");
        }

        internal static void PropertyTest()
        {
            var e = EffectClass.tagEffectCondition;
            QyConsole.GotInvalid(MethodBase.GetCurrentMethod(), NameOf.Property(() => e), e);

            var skill = new tagPvpSkillInfo();
            QyConsole.GotInvalid(MethodBase.GetCurrentMethod(), NameOf.Property(() => skill.ScopeType), skill.ScopeType);
        }
    }
}
