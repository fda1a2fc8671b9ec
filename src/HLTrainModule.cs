/// <summary>
/// Numbers the modules from None at 0 through Talisman at 6.
/// </summary>
public enum HLTrainModule
{
    None = 0,
    Train = 1,
    Skill = 2,
    Equip = 3,
    Equipment = 4,
    Desc = 5,
    Talisman = 6
}
