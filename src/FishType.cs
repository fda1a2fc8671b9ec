/// <summary>
/// 鱼的类型
/// </summary>
public enum FishType
{
    NORMAL = 0,    //普通鱼
    BOSS = 1,      //BOSS
}
