/// <summary>
/// Carries a single byte background index for a scene switch.
/// </summary>
public struct MDM_GF_GAME_SUB_S_SWITCH_SCENE
{
    public byte bk_index;
}
