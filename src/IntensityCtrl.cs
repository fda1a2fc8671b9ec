/*
 * Caches the first material of a child SkinnedMeshRenderer at Start. setIntensity sets that
 * material's shaderName float to 0 after 0.2 seconds, so Start must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class IntensityCtrl : MonoBehaviour
{
    private Material material;
    public string shaderName = "_Intensity";

    private void Start()
    {
        material = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials[0];
    }

    internal void setIntensity()
    {
        StartCoroutine("ClearIntensity");
    }

    IEnumerator ClearIntensity()
    {
        yield return new WaitForSeconds(0.2f);
        material.SetFloat(shaderName, 0);
    }
}
