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
}
