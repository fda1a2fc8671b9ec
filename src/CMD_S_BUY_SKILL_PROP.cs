/// <summary>
/// 购买技能道具的结果
/// </summary>
public class CMD_S_BUY_SKILL_PROP
{
    /// <summary>
    /// Whether the purchase succeeded; the ids name the skill prop and coin prop.
    /// </summary>
    public bool buyOk;
    public int skillPropId;
    public int skillPropCount;
    public int coinPropId;
}
