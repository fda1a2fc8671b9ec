/*
 * Each frame, moves a FairyGUI object to the screen position of a 3D transform while both
 * references are set.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 让界面组件（如鱼的血条）每帧跟着一个3D物体在屏幕上的位置走
/// </summary>
public class FguiComFollow : MonoBehaviour
{
    public GObject com;
    public Transform follow;

    void Update()
    {
        if (com != null && follow != null)
        {
            com.position = FishingUtility.GetFGuiScreenPos(follow.position);
        }
    }
}
