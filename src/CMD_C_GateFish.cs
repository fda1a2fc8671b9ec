/// <summary>
/// 闯关模式客户端生成的鱼：上报uid和血量
/// </summary>
public class CMD_C_GateFish
{
    public int FishTimes;
    public int fishUid;
    public int blood;
}
