/*
 * Holds one shop row: id, shop type, name, float price, number list, activity id string and prop
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

public struct MallSecTable
{
    public int RID;
    public int ShopType;

    public string Name;
    public float Price;
    public List<int> Num;
    public string ActivityID;
    public int PropID;
}
