/*
 * Writes the given number into the TextMesh on the same GameObject when Play is called.
 */
using UnityEngine;

/// <summary>
/// 金币特效上的数字：显示得到的分数
/// </summary>
public class ShowGoldNumber : MonoBehaviour
{
    public void Play(int number)
    {
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = number.ToString();
    }
}
