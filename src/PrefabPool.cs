using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The <see cref="PrefabPool"/> is the representation of one pool.
/// 
/// It holds cached spawn and despawn instances of one prefab.
/// </summary>
public class PrefabPool
{

    #region Fields

    /// <summary>
    /// The currently spawned Dictionary instances.
    /// </summary>
    private Dictionary<UnityEngine.GameObject, PoolablePrefabData> _spawnedGameObjects =
        new Dictionary<UnityEngine.GameObject, PoolablePrefabData>();

    /// <summary>
    /// The despawned queue with all despawned instances of this prefab pool.
    /// </summary>
    private Queue<PoolablePrefabData> _despawnedGameObjects = new Queue<PoolablePrefabData>();

    #endregion

    #region Public Interface

    /// <summary>
    /// Pool for a single prefab. Live instances are keyed by GameObject, and free ones wait in a
    /// FIFO queue.
    /// </summary>
    public PrefabPool()
	{
	}

	/// <summary>
	/// Spawn an instance of the prefab at the specified position and rotation.
	/// </summary>
	/// <param name="prefab">The prefab reference.</param>
	/// <param name="position">The position to spawn the prefab at.</param>
	/// <param name="rotation">The rotation to spawn the prefab with.</param>
	/// <returns>THe spawned instance.</returns>
	public UnityEngine.GameObject Spawn(UnityEngine.Object prefab, Vector3 position, Quaternion rotation)
    {
        PoolablePrefabData instanceData;

        // Free instances are reused oldest-first.
        if( _despawnedGameObjects.Count > 0 )
        {
            instanceData = _despawnedGameObjects.Dequeue();
            instanceData.go.transform.position = position;
        }
        else
        {
            GameObject instance = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
			instanceData = new PoolablePrefabData();
			instanceData.go = instance;
			// Only components on the root object are collected, and only once, when the instance
			// is created.
			instanceData.poolableComponents = instance.GetComponents<IPoolableComponent>();
		}

		instanceData.go.transform.position = position;
        instanceData.go.transform.rotation = rotation;

		// Spawned() runs for new and reused instances alike.
		for(int i = 0; i < instanceData.poolableComponents.Length; ++i)
		{
			instanceData.poolableComponents[i].Spawned();
		}

        // Dictionary.Add throws if this instance is already listed as spawned.
        _spawnedGameObjects.Add(instanceData.go, instanceData);

        return instanceData.go;
    }

    /// <summary>
    /// Despawn or unpublish the specified instance and move it to the despawned queue.
    /// </summary>
    /// <param name="go">
    /// The instance to despawn.
    /// </param>
    /// <param name="removeItem">
    /// Removes the instance from the spawned instances.
    /// </param>
    public bool Despawn(GameObject go, bool removeItem = true)
    {
        // An instance not spawned from this pool is rejected, for example on a second despawn.
        if( !_spawnedGameObjects.ContainsKey(go) )
        {
            Debug.Log("<color=#FF0000> Object is not managed by this object pool!</color>");
            return false;
        }

        PoolablePrefabData instanceData = _spawnedGameObjects[go];

        // Callbacks run before the move off screen. The GameObject stays active.
        for( var i = 0; i < instanceData.poolableComponents.Length; ++i )
        {
			instanceData.poolableComponents[i].Despawned();            
        }

        instanceData.go.transform.position = FishingBattleUI.HIDE_POS;

        // PrefabPoolingSystem.Despawn always passes the default true.
        if (removeItem)
        {
            _spawnedGameObjects.Remove(go);
        }

        _despawnedGameObjects.Enqueue(instanceData);
        
        return true;
    }

    /// <summary>
    /// Reset this prefab pool and destroy all cached instances.
    /// </summary>
    public void Reset()
    {
        // Destroy all spawned instances
        foreach( KeyValuePair<GameObject, PoolablePrefabData> kv in _spawnedGameObjects )
        {
            // A destroyed object compares equal to null in Unity, so instances destroyed elsewhere
            // are skipped.
            if (kv.Value.go != null)
            {
                UnityEngine.Object.Destroy(kv.Value.go);
            }
        }
        _spawnedGameObjects.Clear();

        // Destroy takes effect at the end of the frame.
        foreach( PoolablePrefabData instanceData in _despawnedGameObjects )
        {
            UnityEngine.Object.Destroy(instanceData.go);
        }
        _despawnedGameObjects.Clear();
    }

    #endregion
}
