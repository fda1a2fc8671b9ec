/*
 * Returns a pooled object to its pool and destroys any other; null is ignored.
 */
using UnityEngine;

/// <summary>
/// 特效回收：对象池里的回到对象池，其他的销毁
/// </summary>
public static class POOLING
{
    public static void ReleaseItem(GameObject go)
    {
        if (go != null && !PrefabPoolingSystem.Despawn(go))
        {
            Object.Destroy(go);
        }
    }
}
