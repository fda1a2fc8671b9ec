public struct SkillTable
{
}
