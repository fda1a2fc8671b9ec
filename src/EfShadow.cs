using UnityEngine;

/// <summary>
/// 瓦娃脚下的影子（美术资源缺失，不绘制）
/// </summary>
public class EfShadow : MonoBehaviour
{
}
