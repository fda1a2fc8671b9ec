using UnityEngine;

/// <summary>
/// Constants shared by the screens and the battle.
/// </summary>
public class f
{
    /// <summary>
    /// Scale that gives a 3D prefab its size inside a GGraph holder of the UI.
    /// </summary>
    public static readonly Vector3 PREFAB_SCALE_IN_GGRAPH = new Vector3(100, 100, 100);

    /// <summary>
    /// The direction a fish model faces as it follows its path.
    /// </summary>
    public static readonly Vector3 FISH_LOOK_AT = Vector3.forward;

    /// <summary>
    /// 新手引导的进度（FishingUtility.guideProgress）；999 为引导完成。
    /// </summary>
    public enum NEWPLAYER_STATE
    {
        开始引导 = 1,
        妖姬自由炮 = 40,
        点击升级按钮 = 50,
        妖姬升级 = 60,
        妖姬升级动画结束 = 65,
        妖姬升级UI关闭 = 70,
        开启离线及渔场引导箭头提示 = 120,
    }
}
