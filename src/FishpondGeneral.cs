/*
 * Holds small data classes and GoldCoinCtrl, which waits duration seconds after Start. It then,
 * over one second, moves its object to targetPos while shrinking it to scale 0.05, and calls
 * moveEnd when both tweens finish.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class PropSkill_Client
{
    public int skillID;
    public List<FishProp> hitList;
}

public class ForTestClick
{
    public int type;
}

public class FrozenEffectCouple
{
    public GameObject effectGo;
    public int count; //需要释放多少次，才能删除effect资源
}

public class GoldCoinCtrl : MonoBehaviour
{
    public Vector3 targetPos;
    public TweenCallback moveEnd;
    public float duration;

    private void Start()
    {
        StartCoroutine(move());
    }

    System.Collections.IEnumerator move()
    {
        yield return new WaitForSeconds(duration);
        var mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMove(targetPos, 1, false)).Insert(0, transform.DOScale(0.05f, 1)).OnComplete(moveEnd);
    }
}
