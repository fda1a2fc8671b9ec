/// <summary>
/// 标准屏幕（Util 的 1334x750）坐标换算回当前屏幕坐标
/// </summary>
public static class NumericExtension
{
    public static float GetScreenXPos(float x)
    {
        // Scales by current over standard width, so a point halfway across the standard screen
        // lands halfway across this one.
        return x * UnityEngine.Screen.width / Util.STANDARD_WIDTH;
    }

    public static float GetScreenYPos(float y)
    {
        return y * UnityEngine.Screen.height / Util.STANDARD_HEIGHT;
    }
}
