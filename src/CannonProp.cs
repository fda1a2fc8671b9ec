/*
 * Cannon record: seat and cannon IDs, bullet value, skill, fairy and amulet data, and the owning
 * user ID.
 */
using UnityEngine;

public class CannonProp : BaseProp
{
    public ushort uniqueChairID;//唯一ChairID(所有Table确保了唯一性)     判断炮台是自己还是别人的
    public int selfIndex;//炮台座位排行           
    public uint cannonID;  //炮台ID

    public int gunValue;    //炮弹价值           
    //权杖信息部分
    public int InitiativeSkillId;    //技能
    public tagPlayerFairyInfo fairyInfo;   //天使信息      
    public AmuletInfo userAmulet;     //炮台的护符
    public uint userID;//用户唯一ID

    /// <summary>
    /// Sets six fields in one call; selfIndex and userID are not touched here and must be set
    /// separately.
    /// </summary>
    public void SetCannopProp(ushort uniqueChairID, uint cannonID, int gunValue, int InitiativeSkillId, tagPlayerFairyInfo fairyInfo, AmuletInfo userAmulet)
    {
        this.uniqueChairID = uniqueChairID;
        this.cannonID = cannonID;
        this.gunValue = gunValue;
        this.InitiativeSkillId = InitiativeSkillId;
        this.fairyInfo = fairyInfo;
        this.userAmulet = userAmulet;
    }
}
