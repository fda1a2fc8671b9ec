/// <summary>
/// Separates two guild skill operation modes: managing (0) and learning (1).
/// </summary>
public enum GuildSkillOpeType
{
    MANAGER = 0,
    LEARNING = 1
}
