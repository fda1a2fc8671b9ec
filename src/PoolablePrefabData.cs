/*
 * Pairs a pooled GameObject with its array of poolable components.
 */
using UnityEngine;

public struct PoolablePrefabData
{
    public GameObject go;
    public IPoolableComponent[] poolableComponents;
}
