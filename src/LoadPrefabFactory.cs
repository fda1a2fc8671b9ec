/*
 * Loads prefabs by name from two Resources folders, Prefabs_Effect for 2D effects and PrefabsRes3D
 * for 3D ones. It instantiates them at a given pose, under a given parent, or with default
 * placement. If the prefab is missing, the Get methods log a red message naming it and return
 * null, and the Load methods hand that result directly to Instantiate.
 */
using UnityEngine;

public class LoadPrefabFactory
{


    public static GameObject Load2DEffectPrefab(string prefabName, Vector3 endBulletPos, Quaternion quaternion)
    {
        return Object.Instantiate(Get2DObject(prefabName), endBulletPos, quaternion) as GameObject;
    }

	/// <summary>
	/// With a parent only, the copy keeps the prefab's local position and rotation relative to
	/// effectMng.
	/// </summary>
	public static GameObject Load2DEffectPrefab(string prefabName, Transform effectMng){
		return Object.Instantiate(Get2DObject(prefabName),effectMng) as GameObject;
	}
	
    public static GameObject Load2DEffectPrefab(string prefabName)
    {
        return Object.Instantiate(Get2DObject(prefabName)) as GameObject;
    }


    public static Object Get2DObject(string prefabName)
    {
        Object newnode = Resources.Load("Prefabs_Effect/" + prefabName);
        if (null == newnode)
        {
            Debug.Log("<color=#FF0000>设计资源 Prefabs_Effect中缺少 " + prefabName + "（找策划和美术)</color>");
        }

        return newnode;
    }

	
	
	
	
	

    public static GameObject Load3DPrefab(string prefabName, Transform effectMng)
    {
        return Object.Instantiate(Get3DObject(prefabName),effectMng) as GameObject;
    }

    public static GameObject Load3DPrefab(string prefabName)
    {
        return Object.Instantiate(Get3DObject(prefabName)) as GameObject;
    }
    


    public static Object Get3DObject(string prefabName)
    {
        Object newnode = Resources.Load("PrefabsRes3D/" + prefabName);
        if (null == newnode)
        {
            Debug.Log("<color=#FF0000>设计资源 PrefabsRes3D中缺少 " + prefabName + "（找策划和美术)</color>");
        }

        return newnode;
    }
}
