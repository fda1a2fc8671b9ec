/// <summary>
/// 鱼死亡掉落道具
/// </summary>
public class MDM_GF_GAME_SUB_S_PROP_DROP_NTF
{
    public ushort chair_id;
    public int cannonId;
    public uint fish_id;
    public uint fish_kindId;
    /// <summary>
    /// Both prop fields are unsigned, so neither can hold a negative value.
    /// </summary>
    public uint prop_index;
    public uint prop_count;
}
