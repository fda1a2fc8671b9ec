/*
 * A table row pairing a fish crowd id with its members' kind ids.
 */
using System.Collections.Generic;

/// <summary>
/// 鱼群表：鱼群里每条鱼的种类
/// </summary>
public struct CrowdInfoTable
{
    public int fishCrowdID;
    public List<uint> fishKindIDs;
}
