/// <summary>
/// 鱼的3D资源：模型名和各状态的动画名（没有该动画时为null）
/// </summary>
public struct FishResPropTable
{
    public int ID;
    /// <summary>
    /// The prefab name passed to the 3D loader when a fish of this resource is spawned.
    /// </summary>
    public string resName;
    public string ShowState;
    public string HitState;
    public string DeathState;
}
