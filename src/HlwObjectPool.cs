/*
 * Holds two pools. GComPoolingSystem keeps FairyGUI components in static queues keyed by package
 * name and then component name, hiding them on return and showing them on reuse. HlwObjectPool<T>
 * is a per-instance pool that hands out its items in a fixed order until Reset rewinds it, calling
 * New on items it creates and Respawn on items it reuses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;

public class GComPoolingSystem
{
    private static Dictionary<string, Dictionary<string, Queue<GComponent>>> allGComponentPool =
        new Dictionary<string, Dictionary<string, Queue<GComponent>>>();

    /// <summary>
    /// 清掉所有缓存池
    /// </summary>
    public static void Clear()
    {
        foreach (var item in allGComponentPool)
        {
            var itemPool = item.Value;
            foreach(var item2 in itemPool)
            {
                while(item2.Value.Count > 0)
                {
                    var com = item2.Value.Dequeue();
                    com.RemoveFromParent();
                }                
            }
            itemPool.Clear();
        }
        allGComponentPool.Clear();
    }

    /// <summary>
    /// 从对象池获取一个fgui对象
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="comName"></param>
    /// <param name="panel"></param>
    /// <returns></returns>
    public static GComponent Spawn(string prefabName, string comName, GComponent panel)
    {
        // All three checks are needed: indexing a missing key of either dictionary would throw.
        if (allGComponentPool.ContainsKey(prefabName) && allGComponentPool[prefabName].ContainsKey(comName) && allGComponentPool[prefabName][comName].Count > 0)
        {
            GComponent com = allGComponentPool[prefabName][comName].Dequeue();
            com.visible = true;
            return com;
        }

        // Only new components are added to panel. A reused one keeps its earlier parent and is
        // just made visible again.
        GComponent obj = UIPackage.CreateObject(prefabName, comName).asCom;
        obj.touchable = false;
        obj.name = comName;
        panel.AddChild(obj);
        return obj;
    }

    /// <summary>
    /// 回收到缓存池
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="comName"></param>
    /// <param name="com"></param>
    public static void Despawn(string prefabName, string comName, GComponent com)
    {
        if (!allGComponentPool.ContainsKey(prefabName))
            allGComponentPool.Add(prefabName, new Dictionary<string, Queue<GComponent>>());

        if (!allGComponentPool[prefabName].ContainsKey(comName))
            allGComponentPool[prefabName].Add(comName, new Queue<GComponent>());

        com.visible = false;
        allGComponentPool[prefabName][comName].Enqueue(com);
    }
}

// The object pool
public class HlwObjectPool<T> where T : IPoolableObject, new()
{
    private Stack<T> _pool;

    /// <summary>
    /// Number of items handed out since the last Reset. Items at enumeration positions below it
    /// count as in use, and those at or above it are free.
    /// </summary>
    private int _currentIndex;

    /// <summary>
    /// Each pre-created item goes through Spawn and so receives New. Reset then marks all of them
    /// as free.
    /// </summary>
    public HlwObjectPool(int initCount)
    {
        _pool = new Stack<T>(initCount);
        for (int i = 0; i < initCount; ++i)
        {
            Spawn();
        }
        Reset();
    }

    public T Spawn()
    {
        T res;

        if (_currentIndex < Count)
        {
            // A Stack enumerates from the top, so position 0 is the last item pushed. Example:
            // initCount 3 pushes A, B, C; after Reset, Spawn returns C, then B, then A, and a
            // fourth call creates and pushes D.
            res = _pool.ElementAt(_currentIndex);
            ++_currentIndex;

            IPoolableObject po = res as IPoolableObject;
            po.Respawn();
        }
        else
        {
            res = new T();
            _pool.Push(res);
            ++_currentIndex;

            IPoolableObject po = res as IPoolableObject;
            po.New();
        }
        return res;
    }

    public void Reset()
    {
        _currentIndex = 0;
    }

    public int Count
    {
        get
        {
            return _pool.Count;
        }
    }
}
