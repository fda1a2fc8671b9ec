using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static class which manages all prefab pools. 
/// </summary>
///

public static class PrefabPoolingSystem
{

    #region Fields
    
    public static readonly Vector3 GO_DEFAULT_POS = new Vector3(0f, 0f, -800f);
    public static readonly float FIXED_Z = 200f;

    /// <summary>
    /// Caches the first object loaded per prefixed name, so the same object always serves as the
    /// pool key.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> _loadedPrefabs = new Dictionary<string, Object>();
    /// <summary>
    /// One pool per prefab object.
    /// </summary>
    private static Dictionary<Object, PrefabPool> _prefabPools = new Dictionary<Object, PrefabPool>();
    /// <summary>
    /// Maps each live instance to its pool, so Despawn needs only the instance.
    /// </summary>
    private static Dictionary<UnityEngine.Object, PrefabPool> _spawnedPrefabs = new Dictionary<UnityEngine.Object, PrefabPool>();

    #endregion

    #region Public Interface

    /// <summary>
    /// Clears alll pools and despawns all contained instances.
    /// </summary>
    public static void Reset()
    {
        // Reset all prefab pools
        foreach(KeyValuePair<UnityEngine.Object, PrefabPool> kv in _prefabPools)
        {
            // _loadedPrefabs is kept, so the cached prefab objects survive a reset.
            kv.Value.Reset();
        }
        // These pools were already reset through _prefabPools above, so this pass finds them
        // empty.
        foreach (KeyValuePair<Object, PrefabPool> kv in _spawnedPrefabs)
        {
            kv.Value.Reset();
        }

        // Clear all contained pools
        _prefabPools.Clear();
        _spawnedPrefabs.Clear();
    }

    /// <summary>
    /// Prespawn instances of a prefab to prevent later runtime instantiations.
    /// </summary>
    /// <param name="prefab">
    /// The prefab to prespawn.
    /// </param>
    /// <param name="count">
    /// The number of instances to prespawn.
    /// </param>
    public static void Prespawn(GameObject prefab, int count)
    {
        // All instances are spawned before any is despawned. Despawning in the same loop would
        // reuse one instance. Example: count 5 creates 5 instances, which all end up free.
        List<GameObject> spawnlist = new List<GameObject>();
        for( int i = 0; i < count; i++ )
        {
            spawnlist.Add(Spawn(prefab));
        }

        for( int i = 0; i < count; i++ )
        {
            Despawn(spawnlist[i]);
        }

        spawnlist.Clear();
    }

    /// <summary>
    /// Spawn a new instance of a prefab at the default position (0,0,0).
    /// </summary>
    /// <param name="prefabName">
    /// The prefab name.
    /// </param>
    /// <param name="is2DParticle">是否是2D粒子效果</param>
    /// <returns>
    /// The instantiated/reused prefab instance.
    /// </returns>
    public static GameObject Spawn(string prefabName,  bool is2DParticle)
    {
        // Spawns at the origin with no rotation.
        return Spawn(prefabName, is2DParticle, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(string prefabName, bool is2DParticle, Vector3 pos)
    {
        // Spawns at pos with no rotation.
        return Spawn(prefabName, is2DParticle, pos, Quaternion.identity);
    }

    /// <summary>
    /// Spawn a new instance of a prefab at the specified position and rotation.
    /// </summary>
    /// <param name="prefabName">
    /// The prefab name.
    /// </param>
    /// <param name="is2DParticle">是否是2D粒子效果</param>
    /// <param name="pos"></param>
    /// <param name="quaternion"></param>
    ///<returns>
    /// The instantiated/reused prefab instance.
    /// </returns>
    public static GameObject Spawn(string prefabName, bool is2DParticle, Vector3 pos, Quaternion quaternion)
    {
        Object prefab;
        string cachePerfabName;

        // The "Prefabs_Effect/" and "PrefabsRes3D/" prefixes keep a 2D and a 3D prefab with the
        // same name apart in the cache.
        if (is2DParticle)
        {
            cachePerfabName = "Prefabs_Effect/" + prefabName;
            prefab = LoadPrefabFactory.Get2DObject(prefabName);
        }
        else
        {
            cachePerfabName = "PrefabsRes3D/" + prefabName;
            prefab = LoadPrefabFactory.Get3DObject(prefabName);
        }

        if (!_loadedPrefabs.ContainsKey(cachePerfabName))
        {
            _loadedPrefabs.Add(cachePerfabName, prefab);
        }

        // The cached object, not the one just loaded, is used as the pool key.
        return Spawn(_loadedPrefabs[cachePerfabName], pos, quaternion);
    }

    /// <summary>
    /// Spawn a new 
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Spawn a new instance of the prefab at the specified postion and rotaiton.
    /// </summary>
    /// <param name="prefab">
    /// The prefab to spawn.
    /// </param>
    /// <param name="position">
    /// The position at which to spawn the prefab instance.
    /// </param>
    /// <param name="rotation">
    /// The rotaiton for the prefab instance.
    /// </param>
    /// <returns>
    /// The spawn instance.
    /// </returns>
    public static GameObject Spawn(UnityEngine.Object prefab, Vector3 position, Quaternion rotation)
    {
        PrefabPool pool;
        // The pool is created lazily on first spawn.
        if( !_prefabPools.ContainsKey(prefab) )
        {
            _prefabPools.Add(prefab, new PrefabPool());
        }
        pool = _prefabPools[prefab];

        GameObject instance = pool.Spawn(prefab, position, rotation);

        // Dictionary.Add throws if the pool hands back an instance that is already recorded.
        _spawnedPrefabs.Add(instance, pool);

        return instance;
    }

    /// <summary>
    /// Despawn a prefab instance of add it to the appropriate for reuse.
    /// </summary>
    /// <param name="spawned">
    /// The instance to despawn.
    /// </param>
    public static bool Despawn(GameObject spawned)
    {

        // Assertions
        if( !_spawnedPrefabs.ContainsKey(spawned) )
        {
            Debug.Log(string.Format("<color=#FF0000>Object {0} not managed by pool system! （可能FishingBattleUI onHide时已经despawn）</color>", spawned));
            return false;
        }

        // The mapping is removed only after the pool accepts the instance.
        PrefabPool pool = _spawnedPrefabs[spawned];
        if ( pool.Despawn(spawned) )
        {
            _spawnedPrefabs.Remove(spawned);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lets callers test first and avoid the logged rejection in Despawn.
    /// </summary>
    public static bool CanDespawn(GameObject spawned)
    {
        return _spawnedPrefabs.ContainsKey(spawned);
    }
    #endregion
}
