/// <summary>
/// 请求升级炮倍，消耗道具
/// </summary>
public class CMD_C_BOOM_LEVE
{
    /// <summary>
    /// Four ints are sent in declaration order, 16 bytes in all.
    /// </summary>
    public int BoomLeveNow;
    public int BoomLeveUp;
    public int PropId;
    public int PropCount;
}
