/*
 * Pools FairyGUI GGraph holders that each wrap a prefab instance taken from PrefabPoolingSystem,
 * keyed by prefab name in one static dictionary that all callers share. Spawn reuses a queued
 * holder when there is one and only resets its scale and position. Otherwise it creates the
 * instance, wraps it in a GoWrapper inside a new non-touchable GGraph and attaches that to parent.
 * Despawn never detaches a holder: it parks it at FishingBattleUI.HIDE_POS and queues it. Clear
 * removes only the queued holders from their parents.
 */
using FairyGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class FguiObjPoolingSystem
{

    private static Dictionary<string, Queue<PoolableFguiObjData>> allFguiTypePool =
        new Dictionary<string, Queue<PoolableFguiObjData>>();

    /// <summary>
    /// 清掉所有缓存池
    /// </summary>
    public static void Clear()
    {
        foreach (var item in allFguiTypePool)
        {
            while(item.Value.Count > 0)
            {
                var o = item.Value.Dequeue();
                o.holder.RemoveFromParent();
            }
        }
        allFguiTypePool.Clear();
    }

    /// <summary>
    /// FairyGUI GGraph对象池
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static PoolableFguiObjData Spawn(string prefabName, GComponent parent, Vector3 pos,
        Vector3 scale, int index = -1)
    {
        if (allFguiTypePool.ContainsKey(prefabName) && allFguiTypePool[prefabName].Count > 0)
        {
            PoolableFguiObjData obj = allFguiTypePool[prefabName].Dequeue();
            // A zero scale means no scale was given, so the instance falls back to unit scale. The
            // same rule applies on the creation path.
            if (scale != Vector3.zero)
            {
                obj.go.transform.localScale = scale;
            }
            else
            {
                obj.go.transform.localScale = Vector3.one;
            }
            // On reuse, parent and index are ignored, so the holder stays under whichever parent
            // first received it.
            obj.holder.position = pos;
            return obj;
        }

        GameObject go = PrefabPoolingSystem.Spawn(prefabName, true);
        go.name = prefabName;
        if (scale != Vector3.zero)
        {
            go.transform.localScale = scale;
        }
        else
        {
            go.transform.localScale = Vector3.one;
        }

        GGraph p = new GGraph();
        p.touchable = false;
        p.position = pos;
        GoWrapper wrapper = new GoWrapper(go);
        p.SetNativeObject(wrapper);
        // An index of -1 appends the holder as the last child. Any other value inserts it at that
        // child index.
        if (index == -1)
        {
            parent.AddChild(p);
        }
        else
        {
            parent.AddChildAt(p, index);
        }
        return new PoolableFguiObjData
        {
            prefabName = prefabName,
            holder = p,
            go = go,
            particleSystem = go.GetComponent<ParticleSystem>()
        };
    }  

    /// <summary>
    /// 回收到缓存池
    /// </summary>
    /// <param name="objData"></param>
    public static void Despawn(PoolableFguiObjData objData)
    {
        //时机函数调用顺序不确定
        if (!allFguiTypePool.ContainsKey(objData.prefabName))
        {
			var list = new Queue<PoolableFguiObjData>();  
			allFguiTypePool.Add(objData.prefabName, list);
        }
		
        // The holder is hidden by moving it rather than by removing it, so Spawn only has to set
        // its position again to show it.
        objData.holder.position = FishingBattleUI.HIDE_POS;
        allFguiTypePool[objData.prefabName].Enqueue(objData);
    }
}
