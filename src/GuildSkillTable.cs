public struct GuildSkillTable
{
}
