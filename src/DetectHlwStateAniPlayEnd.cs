/*
 * Watches a cannon's animator, and when the state named curState finishes, hands ani and nextState
 * to unityAction. If a normal attack finishes while isCanFireForState is false, it instead puts
 * the cannon into its idle state from CannonResTable and discards the callback.
 */
using UnityEngine;
using System;


/// <summary>
/// 检测炮台播放完动画
/// </summary>
public class DetectHlwStateAniPlayEnd : MonoBehaviour {
    /// <summary>
    /// 当前状态
    /// </summary>
    public string curState;
    /// <summary>
    /// 动画控制器
    /// </summary>
    public Animator ani;

    /// <summary>
    /// 切换的下一个状态
    /// </summary>
    public string nextState;

    /// <summary>
    /// 播放完动画
    /// </summary>
    public Action<Animator, string> unityAction;

    public uint cannonID;

    public bool canChangeHlwDaijiState = true; // 主要是给砸炮头用的，攻击动画要等待普通攻击播放完毕再切换。 切换一次就行了 

    public bool isCanFireForState = true;
    
    void Update() {
        if (gameObject.GetComponentInChildren<Animator>() == null) {
            return;
        }
        // State is read from the first Animator among the children, while playback goes through
        // the ani field.
        AnimatorStateInfo info = gameObject.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
        string actPugong = LoadTables.GetInstance().GetValue<CannonResTable>((int)cannonID).CMActPugong;
        // isCanFireForState/canChangeHlwDaijiState开始同时都是true
        if (!isCanFireForState && info.IsName(actPugong) && info.normalizedTime >= 1.0f) {// 砸炮头可以切换200分时候的待机
            ani.Play(LoadTables.GetInstance().GetValue<CannonResTable>((int)cannonID).CMActDaiji);
            unityAction = null;
        } else if (info.normalizedTime >= 1.0f && info.IsName(curState) && canChangeHlwDaijiState) {
            if (unityAction != null) {
                DetectPlayEnd();
            }
        }
    }

    void DetectPlayEnd() {
        canChangeHlwDaijiState = false; // 主要是给砸炮头用的，攻击动画要等待普通攻击播放完毕再切换。 切换一次就行了
        unityAction(ani, nextState);
        unityAction = null;
    }
}
