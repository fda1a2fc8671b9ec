/// <summary>
/// 炮台变化通知：炮倍
/// </summary>
public class CMD_S_ChangeGun
{
    public ushort chair_id;
    public int cannonId;
    public int gun_value;
}
