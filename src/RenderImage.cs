using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Shows a 3D model inside a UI graph: the model is put under modelRoot, in a root object that
/// the graph holds.
/// </summary>
public class RenderImage
{
    private GameObject root;
    private GameObject model;

    public Transform modelRoot { get; private set; }

    public RenderImage(GGraph holder)
    {
        root = new GameObject("RenderImage");
        modelRoot = new GameObject("model_root").transform;
        modelRoot.SetParent(root.transform, false);
        holder.SetNativeObject(new GoWrapper(root));
    }

    /// <summary>
    /// Replaces the model by an instance of the prefab at path and hands it to callback.
    /// </summary>
    public void LoadModel(string path, Action<GameObject> callback)
    {
        UnloadModel();
        model = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
        model.transform.SetParent(modelRoot, false);
        if (callback != null)
        {
            callback(model);
        }
    }

    public void UnloadModel()
    {
        if (model != null)
        {
            UnityEngine.Object.Destroy(model);
            model = null;
        }
    }
}
