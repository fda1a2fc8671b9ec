/*
 * Samples a five-point Bezier curve into 101 positions, draws it as editor gizmos and steps ball
 * along the samples. OnDrawGizmos rebuilds the samples on every draw, so moved control transforms
 * show at once. Awake builds them once for play, and Update moves ball one sample every Time1
 * seconds, looping.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawLine : MonoBehaviour {
    /// <summary>
    /// 曲线5个节点的参考点
    /// </summary>
    public List<Transform> gameOjbet_tran = new List<Transform>();

    private List<Vector3> point = new List<Vector3>();

    /// <summary>
    /// 状态参考
    /// </summary>
    public GameObject ball;

    /// <summary>
    /// 速度
    /// </summary>
    public float Speed = 1f;

    /// <summary>
    /// 单位时间
    /// </summary>
    public float Time1 = 2f;

    //计算贝塞尔点
    void CreateBeeseirPoint() {
        point = new List<Vector3>();
        // Repeated lerps make a quartic Bezier through five control transforms; p runs to 100
        // so t = p/100 ends at 1, the curve's end.
        for (int p = 0; p <= 100; p++) {
            Vector3 A1 = Vector3.Lerp(gameOjbet_tran[0].position, gameOjbet_tran[1].position, p / 100f);
            Vector3 A2 = Vector3.Lerp(gameOjbet_tran[1].position, gameOjbet_tran[2].position, p / 100f);
            Vector3 A3 = Vector3.Lerp(gameOjbet_tran[2].position, gameOjbet_tran[3].position, p / 100f);
            Vector3 A4 = Vector3.Lerp(gameOjbet_tran[3].position, gameOjbet_tran[4].position, p / 100f);
            Vector3 B1 = Vector3.Lerp(A1, A2, p / 100f);
            Vector3 B2 = Vector3.Lerp(A2, A3, p / 100f);
            Vector3 B3 = Vector3.Lerp(A3, A4, p / 100f);
            Vector3 C1 = Vector3.Lerp(B1, B2, p / 100f);
            Vector3 C2 = Vector3.Lerp(B2, B3, p / 100f);
            Vector3 result = Vector3.Lerp(C1, C2, p / 100f);
            point.Add(result);
        }
    }

    private void OnDrawGizmos() {
        CreateBeeseirPoint();
        Gizmos.color = Color.yellow;
        for (int i = 0; i < point.Count - 1; i++) {
            Gizmos.DrawLine(point[i], point[i + 1]);
        }
    }

    private void Awake() {
        CreateBeeseirPoint();
    }

    private int i = 1;
    private float time = 0;

    //驱动鱼的路径
    private void Update() {
        time += Time.deltaTime;
        // Resetting to 0 drops any overshoot. With Time1 = 2, the 100 steps take a little over 200
        // seconds per lap.
        if (time > Time1) {
            time = 0;
            // Lerp with t = 1 returns point[i] exactly, so ball jumps from sample to sample
            // instead of gliding. The world-space sample is written as a local position.
            ball.transform.localPosition = Vector3.Lerp(point[i - 1], point[i], 1);
            i++;
            if (i >= point.Count) {
                // Wraps to 1, not 0, because each step also reads the previous sample.
                i = 1;
            }
        }
    }
}
