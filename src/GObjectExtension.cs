using FairyGUI;

/// <summary>
/// 界面对象的扩展
/// </summary>
public static class GObjectExtension
{
    /// <summary>
    /// 从父组件上移除（不销毁，可以再加回去）
    /// </summary>
    public static void RemoveIt(this GObject obj)
    {
        obj.RemoveFromParent();
    }
}
