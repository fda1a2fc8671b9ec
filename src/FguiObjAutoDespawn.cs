/*
 * Counts a duration down each frame and, once it runs out, returns the pooled object to
 * FguiObjPoolingSystem. A duration of zero or less never despawns.
 */
using UnityEngine;

/// <summary>
/// 特效到时自动回收：duration 秒后把 data 还给 FguiObjPoolingSystem
/// </summary>
public class FguiObjAutoDespawn : MonoBehaviour
{
    public PoolableFguiObjData data;

    private float m_dt;

    /// <summary>
    /// 赋值即重新计时
    /// </summary>
    public float duration
    {
        get { return m_dt; }
        set { m_dt = value; }
    }

    void Update()
    {
        if (m_dt > 0)
        {
            m_dt -= Time.deltaTime;
            if (m_dt <= 0)
            {
                FguiObjPoolingSystem.Despawn(data);
            }
        }
    }
}
