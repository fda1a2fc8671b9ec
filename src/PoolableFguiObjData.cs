/*
 * Bundles a pooled FairyGUI object: prefab name, holder graph, GameObject, wrapper, particle
 * system and auto-despawn component.
 */
using UnityEngine;
using FairyGUI;
public struct PoolableFguiObjData
{
    public string prefabName;
    public GGraph holder;
    public GameObject go;
    public GoWrapper wrapper;    // 特效
    public ParticleSystem particleSystem;    // 粒子
    public FguiObjAutoDespawn autoRemove;    //自动回收
}
