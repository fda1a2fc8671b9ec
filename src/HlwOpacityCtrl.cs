/*
 * Drives _Intensity on the first material of a child SkinnedMeshRenderer from a countdown. Setting
 * duration re-arms both steps. Update sets 0.07 once while time remains, counts down by frame
 * time, and sets 0 once it reaches zero. It then idles until duration is set again.
 */
using UnityEngine;

public class HlwOpacityCtrl : MonoBehaviour
{
  
    private float durationWuYou = 0;
    public float duration
    {
        get { return durationWuYou; }
        set
        {
            intensityHasOpen = false;  
            intensityhHasClose = false;
            durationWuYou = value;
        }
    }

    private SkinnedMeshRenderer skinnedMeshRender;
    private Material[] materials;
    private bool intensityHasOpen = false;
    private bool intensityhHasClose = false;

    private void Update()
    {
        if (intensityHasOpen && intensityhHasClose)
            return;

        if (skinnedMeshRender == null)
        {
            // The renderer and materials are looked up lazily each frame until found, so a model
            // added after Start is still picked up.
            skinnedMeshRender = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        }

        if(skinnedMeshRender!=null && materials==null)
        { 
            materials = skinnedMeshRender.materials;
        }

        if (!intensityHasOpen && duration>0 && materials!=null)
        {
            intensityHasOpen = true;
            skinnedMeshRender.materials[0].SetFloat("_Intensity", 0.07f);
        } 

        durationWuYou -= Time.deltaTime;

        if (!intensityhHasClose && duration <= 0 && materials != null)
        {
            intensityhHasClose = true;
            skinnedMeshRender.materials[0].SetFloat("_Intensity", 0);
        }

        // Clamping keeps the stored value at 0. E.g. 0.5 with 0.3-second frames goes to 0.2, then
        // -0.1, which is reset to 0.
        if (duration < 0)
            durationWuYou = 0;
    }
}
