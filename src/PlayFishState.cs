/*
 * Plays a named animation on a fish and, for hit plays, briefly raises the _Intensity value of its
 * first material. Calls are ignored while isPlaying is set, and a hit play clears that flag 3.5
 * seconds later.
 */
using System.Collections;
using UnityEngine;

public class PlayFishState : MonoBehaviour
{
    Animator animator;
    Material material;
    private const string FACTOR_STR = "_Intensity";
    bool isPlaying;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // Takes materials[0] of the first SkinnedMeshRenderer found on this object or its
        // children.
        material = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials[0];
    }

    public void Play(string name, bool hit)
    {
        if (!isPlaying)
        {
            isPlaying = true;
            animator.Play(name, 0, 0);
            if (hit)
            {
                // Intensity 0.5 is set back to 0 after 0.2 seconds by ClearIntensity.
                material.SetFloat(FACTOR_STR,0.5f);
                StartCoroutine(ClearIntensity());
                StartCoroutine(Replay());
            }
        }
    }

    IEnumerator ClearIntensity()
    {
        yield return new WaitForSeconds(0.2f);
        material.SetFloat(FACTOR_STR, 0);
    }

    /// <summary>
    /// 受击待机之后回到
    ///     摸鱼，游动
    /// 动画，那么玩鱼状态就可以清零，可以执行下一次受击或者死亡动画
    /// 现在下面的代码就是 受击待机之后回到摸鱼，游动动画
    /// </summary>
    /// <returns></returns>
    IEnumerator Replay()
    {
        yield return new WaitForSeconds(3.5f);
        isPlaying = false;
    }
}
