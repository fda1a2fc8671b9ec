/// <summary>
/// A gem set in one socket of an item. GrooveType is the socket, 1 to 3; AttributeName and
/// AttributeNumber are parallel comma lists.
/// </summary>
public class EquipmentGemData
{
    public int ID;                  //玩家宝石Id (0 = 未镶嵌)
    public int SpiritId;            //宝石表id
    public int GrooveType;          //镶嵌位置 1-3
    public string AttributeName;    //属性名,逗号分隔
    public string AttributeNumber;  //属性值,逗号分隔
}
