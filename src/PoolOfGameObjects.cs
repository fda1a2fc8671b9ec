/*
 * Pool of inactive clones of one template GameObject. Items before index are lent out and those
 * from index on are free; Borrow activates the item at index and advances it, adding a clone when
 * none is free, while Lend deactivates a lent item, moves it to the end of the list and steps
 * index back.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolOfGameObjects
{
    private GameObject PoolObject;

    private List<GameObject> poolObjects = new List<GameObject>();
    private int index = -1;

    /// <summary>
    /// The template is loaded through the 2D or 3D factory and kept inactive.
    /// </summary>
    public PoolOfGameObjects(string path, bool bo2DEffect)
    {
        if (bo2DEffect)
        {
            this.PoolObject = LoadPrefabFactory.Load2DEffectPrefab(path, Vector3.zero, Quaternion.identity);
        }
        else
        {
            PoolObject = LoadPrefabFactory.Load3DPrefab(path);
        }
        PoolObject.SetActive(false);
    }

    public PoolOfGameObjects(GameObject poolObject)
    {
        PoolObject = poolObject;
    }

    /// <summary>
    /// Pre-creates count clones and sets index to 0, so all of them start free.
    /// </summary>
    public PoolOfGameObjects(GameObject poolObject, int count)
    {
        PoolObject = poolObject;
        Add(count);
        index = 0;
    }

    public GameObject[] Borrow(int count)
    {
        GameObject[] gos = new GameObject[count];
        for (int i = 0; i < count; ++i)
        {
            gos[i] = Borrow();
        }
        return gos;
    }

    /// <summary>
    /// 从池子中获取物体
    /// </summary>
    /// <returns></returns>
    public GameObject Borrow()
    {
        //首次获取时, index默认为-1
        //正常情况下, index在 [0, poolObjects.Count)
        if (index >= 0 && index < poolObjects.Count)
        {
            poolObjects[index].SetActive(true);
            return poolObjects[index++];
        }
        // With no free item, one clone is added, index moves from -1 to 0 on first use, and the
        // recursive call lends the new clone.
        Add();
        if (index < 0)
        {
            index = 0;
        }
        return Borrow();
    }

    /// <summary>
    /// Returns the objects that could not be given back to this pool.
    /// </summary>
    public GameObject[] Lend(GameObject[] gos)
    {
        List<GameObject> result = new List<GameObject>();
        for (int i = 0; i < gos.Length; ++i)
        {
            if (!Lend(gos[i]))
            {
                result.Add(gos[i]);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// 归还
    /// 当从池子中获取出来的, 进行归还时 
    ///     将该物体隐藏掉
    ///     将该物体移到池子末尾
    ///     index减1
    /// </summary>
    /// <param name="go"></param>
    public bool Lend(GameObject go)
    {
        // Only the lent range is searched, so an object not lent from this pool returns false and
        // is left unchanged.
        for (int i = 0; i < index; ++i)
        {
            if (poolObjects[i].Equals(go))
            {
                poolObjects[i].SetActive(false);
                poolObjects.Insert(poolObjects.Count, poolObjects[i]);
                poolObjects.Remove(poolObjects[i]);
                index--;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 销毁所有
    /// </summary>
    /// <param name="destroyActive">销毁正在使用的GameObject, 因正在使用的GameObject已经显示到场景中, 预制因可能有所修改, 则有此参数</param>
    public void Destroy(bool destroyActive)
    {
        // Without destroyActive only the free range is scanned and only inactive objects are
        // destroyed; the list is cleared either way, so lent objects stay in the scene but are no
        // longer tracked.
        int fromIndex = Mathf.Max(index, 0);
        if (destroyActive)
        {
            fromIndex = 0;
        }
        for (int i = poolObjects.Count - 1; i >= fromIndex; --i)
        {
            if (destroyActive || !poolObjects[i].activeSelf)
            {
                GameObject.Destroy(poolObjects[i]);
            }
        }
        poolObjects.Clear();
    }

    private void Add(int count = 1)
    {
        for (int i = 0; i < count; ++i)
        {
            var go = GameObject.Instantiate(PoolObject);
            go.SetActive(false);
            poolObjects.Add(go);
        }
    }

}
