using System.Collections.Generic;

/// <summary>
/// 触发引导表的一行（TriggerGuideUI）。nextID 为 0 的行是最后一步；ID 同时是走到这一步时的引导进度。
/// </summary>
public class TriggerGuideTable
{
    public int ID;
    /// <summary>
    /// 该步骤由这种鱼的死亡触发，0 表示不是
    /// </summary>
    public int fishKindID;
    public int nextID;
    /// <summary>
    /// 引导框落在这个界面的 componentName 上，空为不框
    /// </summary>
    public string UIName = string.Empty;
    public List<string> componentName = new List<string>();
    /// <summary>
    /// 箭头方向（0 左，1 上，2 右，3 下）和箭头上的字
    /// </summary>
    public int arrowDir;
    public string arrowContent = string.Empty;
    /// <summary>
    /// 教学的技能，0 为没有
    /// </summary>
    public int skillID;
    /// <summary>
    /// 依次淡入的图片（guide_block 里的名字）
    /// </summary>
    public List<string> pics = new List<string>();
    /// <summary>
    /// 前往的功能（ModularTypeTable 的 ChannelId），0 为没有；ButtonType 1 显示前往按钮，2 显示另一组按钮
    /// </summary>
    public int ChannelId;
    public int ButtonType;
    /// <summary>
    /// 2 为开始比武引导
    /// </summary>
    public int pvpStart;
    public string goldEffectName = string.Empty;
    public int goldCount;
    /// <summary>
    /// 毫秒
    /// </summary>
    public int effectDelayTime;
    public int propId;
    public string goldAudio = string.Empty;
    public int huluID2;
    public int isShowBg;
    public string icon = string.Empty;
    public string content = string.Empty;
    public string middleIcon = string.Empty;
    public string middleContent = string.Empty;
    public string blackscreenContent = string.Empty;

    /// <summary>
    /// 这种鱼死亡时触发的引导步骤；没有则为空行（ID 为 0）
    /// </summary>
    public static TriggerGuideTable FindFishDie(uint fishKindID)
    {
        foreach (var pair in LoadTables.GetInstance().GetDict<TriggerGuideTable>())
        {
            TriggerGuideTable table = (TriggerGuideTable)pair.Value;
            if (table.fishKindID != 0 && table.fishKindID == fishKindID)
            {
                return table;
            }
        }
        return new TriggerGuideTable();
    }
}
