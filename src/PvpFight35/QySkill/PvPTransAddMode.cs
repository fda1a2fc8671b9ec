/*
 * Two values from 1 telling whether an addition is made without or with buffs.
 */
namespace PvpFight35.QySkill
{
	public enum PvPTransAddMode
	{
        WithoutBuff = 1,
        WithBuff,
	}
}
