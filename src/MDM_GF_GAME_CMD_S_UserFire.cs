/// <summary>
/// Carries one chair's fire event: point, bullet info, money, bullet count and cannon energy.
/// </summary>
public struct MDM_GF_GAME_CMD_S_UserFire
{
    public ushort chair_id;
    public SPoint point;
    public BulletInfo bulletInfo;
    public long body_money;
    public int bulletNum;
    public uint cannon_energy;
}
