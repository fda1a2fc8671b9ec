/*
 * Pairs a bullet GameObject with its integer bullet ID.
 */
using UnityEngine;

public class BulletProp: BaseProp
{
    public GameObject bulletGo;
    public int bulletID;
}
