using UnityEngine;

/// <summary>
/// 镜头拉近时的动态模糊，开关即 enabled（这里不绘制）
/// </summary>
public class MotionBlurEffect : MonoBehaviour
{
}
