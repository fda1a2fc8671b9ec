using System.Collections.Generic;

/// <summary>
/// A gem the player owns. EUserNoteId is the player's own copy and SpiritId the soul table row;
/// SpiritStatus 1 means it is set in an item.
/// </summary>
public class GemData
{
    public int EUserNoteId;         //玩家宝石Id
    public int SpiritId;            //宝石表id
    public string SpiritName;       //名称
    public int SpiritGrade;         //品阶
    public int Levels;              //等级
    public int Star;                //星级
    public int ColorType;           //颜色 1赤 2蓝 3黄 6青
    public int SpiritStatus;        //1:已镶嵌
    public string AttributeName;    //属性名,逗号分隔
    public string AttributeNumber;  //属性值,逗号分隔
}

/// <summary>
/// One page of the gem list.
/// </summary>
public class GemDataList
{
    public int PageIndex;
    public int PageCount;
    public List<GemData> DataList;
}
