/*
 * Keeps FishingUtility.allScreenFishProps, the list DetectTrigger scans for bullet hits, in step
 * with what the main camera shows. Each frame a live fish tests three points of its skinned mesh
 * bounds against the viewport, and only a change of visibility acts. Becoming visible plays a
 * pending sound and adds the fish. Becoming hidden removes it and clears
 * FiredBullets.followFishProp if that pointed here.
 */
using UnityEngine;

public class CheckRendering : MonoBehaviour {
    SkinnedMeshRenderer meshRenderer;
    /// <summary>
    /// Played on the next switch to visible and then cleared, so each assignment plays at most
    /// once.
    /// </summary>
    public string audioName; // 播放的音频名，默认为null
    public FishProp fishProp;
    // 用来判定怪物是否在主相机的视锥体中
    public bool isInView; 

    void Start () {
        // 获取顶层节点下子节点的SkinnedMeshRenderer
        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void Update () {
        if (fishProp == null || !fishProp.isAlive)
            return;
        
        // One point is enough: bounds min at viewport x -0.2 with the centre at 0.1 counts as
        // visible.
        bool rendering = IsInView(meshRenderer.bounds.min) || IsInView(meshRenderer.bounds.max) || IsInView(meshRenderer.bounds.center);

        if (isInView != rendering)
        {
            ProtoListener.FishAliveForeverLog("----------- " + gameObject.name + " 可见性切换了。rendering: " + rendering);
            if (fishProp != null)
            {
                ProtoListener.FishAliveForeverLog("可见性切换了 fish_uid: " + fishProp.ID + " ,rendering: " + rendering + " ,isAlive: " + fishProp.isAlive);
            }
            isInView = rendering;
            if (rendering)
            {
                if (audioName != null)
                {
                    FishingUtility.PlayAudio(audioName);
                    audioName = null;
                }
                if (fishProp != null && fishProp.isAlive && !FishingUtility.allScreenFishProps.Contains(fishProp))
                {
                    ProtoListener.FishAliveForeverLog("allScreenFishProps.Add fishProp: " + fishProp.ID);
                    FishingUtility.allScreenFishProps.Add(fishProp);
                }
            }
            else
            {
                if (FiredBullets.followFishProp == fishProp)
                    FiredBullets.followFishProp = null;

                if (FishingUtility.allScreenFishProps.Contains(fishProp))
                {
                    ProtoListener.FishAliveForeverLog("allScreenFishProps.Remove fishProp: " + fishProp.ID);
                    FishingUtility.allScreenFishProps.Remove(fishProp);
                }
            }
        }
    }

    //判断点a(世界坐标)是否在视椎体内
    bool IsInView(Vector3 a)
    {
        Vector2 viewportPoint = Camera.main.WorldToViewportPoint(a);
        // The range is inclusive 0 to 1 on x and y. The Vector2 conversion drops depth, so
        // distance from the camera is not tested.
        if ((viewportPoint.x >= 0.0 && viewportPoint.x <= 1.0) && (viewportPoint.y >= 0.0 && viewportPoint.y <= 1.0))
            return true;
        else
            return false;
    }

    bool IsRendering(Bounds a, Camera b) {
        Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(b);
        return GeometryUtility.TestPlanesAABB(frustumPlanes, a);
    }
}
