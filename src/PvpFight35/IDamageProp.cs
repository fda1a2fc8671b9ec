/*
 * Describes a combatant's damage stats: settable attack, defense and damage up/down, read-only
 * percentages, and initialization from shared props and options.
 */
namespace PvpFight35
{
	public interface IDamageProp
	{
		int Attack
		{
			get;
			set;
		}
		int Defense
		{
			get;
			set;
		}
		int DamageUp
		{
			get;
			set;
		}
		int DamageDown
		{
			get;
			set;
		}
		double UpPercent
		{
			get;
		}
		double DownPercent
		{
			get;
		}
		tagCommonProp Cp
		{
			get;
		}
		void Init(tagCommonProp prop, FightOptions options);
	}
}
