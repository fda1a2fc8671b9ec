/*
 * Starts looping DOTween path animations for fish when the component starts, picking one of three
 * modes from the crowd table. In follow mode each child is reset to the origin, detached and sent
 * down the shared path after index times followInterval seconds. In independent-path mode each
 * child gets its own copy of the path shifted by its offset. Otherwise this object itself follows
 * the path. FishInitTween mirrors the points when PathIsYMirror is set and plays an endless linear
 * Catmull-Rom tween.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class FishInitTweenPath : MonoBehaviour
{
    public TraceTable traceTable;
    public CrowdPositionsTable crowdPositionsTable;
    public bool PathIsYMirror;

    void Start()
    {
        if (crowdPositionsTable.isFollow)
        {
            childIterator(FishInitTween_CrowPosFollow, true);
        }
        else if (crowdPositionsTable.isIndependentPath)
        {
            childIterator(FishInitTween_CrowPosIndependentPath, false);
        }
        else
        {
            FishInitTween(transform, traceTable.pathes.ToArray());   
        }
    }

    private void childIterator(System.Func<Transform, int, IEnumerator> action, bool isResetPos)
    {
        int index = 0;
        // Each child is moved to this object's parent, so childCount shrinks and GetChild(0)
        // reaches the next child; the loop ends once all children are moved.
        while (transform.childCount > 0)
        {
            var childTa = transform.GetChild(0);
            if(isResetPos)
                childTa.transform.localPosition = Vector3.zero;
            childTa.transform.parent = transform.parent;//作为兄弟节点
            StartCoroutine(action(childTa, index++));
        }
    }

    IEnumerator FishInitTween_CrowPosFollow(Transform childTa, int index)
    {
        //RootLog是跟随鱼的模板
        Debug.Log("<color=#FF000>跟随鱼是会从parent中移出的</color>");
        yield return new WaitForSeconds(index * crowdPositionsTable.followInterval);
        FishInitTween(childTa, traceTable.pathes.ToArray());
    }

    IEnumerator FishInitTween_CrowPosIndependentPath(Transform childTa, int index)
    {
        yield return null;

        //copy path
        Vector3[] pathes = traceTable.pathes.ToArray();
        for (int i = 0; i < pathes.Length; i++)
        {
            // Offsets are picked by the child's order, e.g. the third child (index 2) adds
            // offsets[2] to every point of its copy.
            pathes[i] += crowdPositionsTable.offsets[index];
        }
        
        FishInitTween(childTa, pathes);
    }

    void FishInitTween(Transform childTa, Vector3[] srcPathes)
    {
        Vector3[] pathes = PathIsYMirror ? FishingUtility.GetYMirrorTargetVec3Array(srcPathes, true) : srcPathes;
        var tween = childTa.DOPath(pathes, traceTable.duration, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.001f, f.FISH_LOOK_AT).SetEase(Ease.Linear).SetLoops(-1);
    }
}
