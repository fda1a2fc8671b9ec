/// <summary>
/// Server record of one fairy (灵葫) the player owns; RID is the player's own copy and PropID the
/// item table row.
/// </summary>
public class EquipData
{
    public int RID;                 //玩家灵葫Id
    public int PropID;              //道具表id
    public int Quality;             //品阶
    public int Star;                //星级
    public int Level;               //等级
    public int UseStatus;           //3:正在使用
}
