/*
 * Scales a point from the device's screen to the fixed 1334x750 frame. For example, x 960 on a
 * 1920-wide screen becomes 667, and y 540 on a 1080-high screen becomes 375.
 */
using UnityEngine;

/// <summary>
/// 屏幕坐标换算成标准屏幕（1334x750）坐标，发给服务器的点都用标准坐标
/// </summary>
public static class Util
{
    public const float STANDARD_WIDTH = 1334f;
    public const float STANDARD_HEIGHT = 750f;

    public static float GetStandardScreenXPos(float x)
    {
        return x * STANDARD_WIDTH / Screen.width;
    }

    public static float GetStandardScreenYPos(float y)
    {
        return y * STANDARD_HEIGHT / Screen.height;
    }
}
