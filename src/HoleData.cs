/*
 * Data for one room group: its GroupID and the prop kinds it can drop.
 */
using System.Collections.Generic;

/// <summary>
/// 葫芦山一个房间组可掉落的道具
/// </summary>
public class HoleData
{
    public int GroupID;
    public List<PropKindID> propKindIDList;
}

public class PropKindID
{
    public int propKindID;
}
