/*
 * Pairs a BatteryEffectType value with a GameObject.
 */
using UnityEngine;

public class CannonEffectProp
{
    public BatteryEffectType type;
    public GameObject go;
}
