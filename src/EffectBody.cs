using UnityEngine;

/// <summary>
/// 挂在瓦娃模型上的技能特效脚本；模型复用时由 EntityManager 清掉
/// </summary>
public class EffectBody : MonoBehaviour
{
}
