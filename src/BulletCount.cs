/*
 * Per-player bullet record: a count and bullets keyed by int, plus static chair and table IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletCount : BaseProp
{
    public static ushort MyUniqueChairID;
    public static ushort MyTableID;
    private int _count;
    public int count { get => _count; set => _count = value; }
    public Dictionary<int, GameObject> bullets = new Dictionary<int, GameObject>();
}
