/*
 * Plays one animator state on layer 0 from its start. When that state reaches its end, calls
 * unityAction with fishProp and drops the callback.
 */
using UnityEngine;
using System;

/// <summary>
/// 检测怪物播放完动画
/// </summary>
public class DetectFishStateAniPlayEnd : MonoBehaviour {
    private string checkState = string.Empty;

    public FishProp fishProp;

    /// <summary>
    /// 怪物动画播放结束，回调fish
    /// </summary>
    public Action<FishProp> unityAction;

    private bool isPlaying;

    public void StartDetect(string checkState) {
        ProtoListener.FishAliveForeverLog("StartDetect checkState: " + checkState + " , fish_uid: " + fishProp.ID);
        // Only the first state ever passed is kept; later calls replay that first state whatever
        // they pass.
        if (this.checkState == string.Empty) {
            this.checkState = checkState;
        }
        isPlaying = true;
        gameObject.GetComponent<Animator>().Play(this.checkState, 0, 0f);
    }

    void Update() {
        if (!isPlaying) return;
        // 播放完毕
        AnimatorStateInfo info = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 1.0f && info.IsName(checkState)) {
            ProtoListener.FishAliveForeverLog(fishProp.ID + " " + checkState + "动画播放完毕");
            if (unityAction != null) {
                // Without a callback, isPlaying stays set and the end check repeats every frame.
                isPlaying = false;
                unityAction(fishProp);
                unityAction = null;
            }
        }
    }
}
