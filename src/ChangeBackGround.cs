/*
 * Stores three background names and renames the first children of this object to match them.
 */
using UnityEngine;

/// <summary>
/// 渔场背景（BgFishing 上）：按房间换三层背景图
/// </summary>
public class ChangeBackGround : MonoBehaviour
{
    public string[] bgNames = new string[3];

    public void ChangeBg(string pic1, string pic2, string pic3)
    {
        bgNames[0] = pic1;
        bgNames[1] = pic2;
        bgNames[2] = pic3;
        // Stops at whichever is smaller, three or the child count, so missing children are
        // skipped.
        for (int i = 0; i < bgNames.Length && i < transform.childCount; i++)
        {
            transform.GetChild(i).name = bgNames[i];
        }
        Debug.Log("ChangeBackGround: " + pic1 + ", " + pic2 + ", " + pic3);
    }
}
