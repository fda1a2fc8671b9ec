/*
 * Once the delay set by StartDetect runs out, returns this audio object to its per-name queue in
 * cacheAudioGoDict for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DespawnAudio : MonoBehaviour {
    public float duration;

    public static Dictionary<string,
                             Queue<GameObject>> cacheAudioGoDict = new Dictionary<string, Queue<GameObject>>();

    // 延时的算法，dt -= delta, 一帧一帧检测时间，时间到了回收
    public string audioName;

    private float m_dt;

    public void StartDetect() {
        m_dt = duration;
    }

    void Update() {
        if (m_dt > 0) {
            m_dt -= Time.deltaTime;
            // Duration 0.5 with 0.2 s frames gives 0.3, 0.1, -0.1, so the object is enqueued once,
            // on the third frame.
            if (m_dt < 0 && cacheAudioGoDict.ContainsKey(audioName))
                cacheAudioGoDict[audioName].Enqueue(gameObject);
        }
    }
}
