/*
 * Holds one gate table row: chapter and group ids, names, three win times, pictures, an open flag,
 * vigor usage, reward lists and a long recommended value.
 */
using System.Collections.Generic;
using UnityEngine;

public struct GroupList_GateTable
{
    public int ChapterId ;
    public int group ;
    public int groupType ;
    public int groupid ;
    public string Name ;
    public string dropDesc ;
    public string groupName ;
    public int WinTime1 ;
    public int WinTime2 ;
    public int WinTime3 ;
    /// <summary>
    /// Because this is a struct, copies of a row share these list objects, so a change made through
    /// one copy shows in all of them.
    /// </summary>
    public List<int> AppiontFish ;
    public List<int> Num ;
    public string GatePic ;
    public string Pic ;
    public int IsOpen ;
    public int VigorUsage ;
    public List<int> Recommend ;
    public List<int> Reward ;
    public List<int> RewardNum ;
    public int NormalFish ;
    public string IsFalse ;
    public long RecommendCE;
}
