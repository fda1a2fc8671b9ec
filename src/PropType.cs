/// <summary>
/// 道具表的类型（PropTable.TypeID）
/// </summary>
public enum PropType
{
    Icon = 0,    //只显示图标，不飞道具
    Prop = 1,    //普通道具
}
