/*
 * Holds an icon number and one '|'-separated groove record string.
 */
using UnityEngine;

public class Spirit
{

    public int Icon;

    /// <summary>
    /// 位置Id|类型Id|类型|等级|属性ID|属性量|有效性|展示图片|合成素材1数量|合成素材2数量(预留)|合成素材3数量(预留)|合成素材4材料数量(预留)|合成素材1ID|类型(预留)|素材名|描述
    /// </summary>
    public string SpiritGroove;

}
