/*
 * Declares Spawned and Despawned hooks for components kept in an object pool.
 */
using UnityEngine;

public interface IPoolableComponent
{
    void Spawned();
    void Despawned();
}
