using System.Collections.Generic;

/// <summary>
/// 新手引导对话表的一行。GuideDialogueUI 按 ID 连续往下读，nextID 为 -1 的行是一段对话的最后一句。
/// </summary>
public class GuideDialogueTable
{
    public int ID;
    /// <summary>
    /// 说话人在左（0）还是右（1）；-1 不显示对话框
    /// </summary>
    public int direction = -1;
    public string roleName = string.Empty;
    public string icon = string.Empty;
    public string content = string.Empty;
    public string sound = string.Empty;
    /// <summary>
    /// 要显示的背景（bg1、bg2、bg3），空为不显示
    /// </summary>
    public string background = string.Empty;
    /// <summary>
    /// 提示的掉落道具（一个或两个）和它们的说明
    /// </summary>
    public List<int> dropProp = new List<int>();
    public List<string> dropPropDesc = new List<string>();
    public string videoName = string.Empty;
    /// <summary>
    /// 走到这一句时保存的引导进度；-1 不保存
    /// </summary>
    public int progress = -1;
    /// <summary>
    /// 引导战斗中要显示的葫芦和教的技能，0 为没有
    /// </summary>
    public int huluID;
    public int skillID;
    /// <summary>
    /// 要框住的引导鱼的 uid，-1 为没有
    /// </summary>
    public int lockFishUID = -1;
    public int nextID = -1;
    /// <summary>
    /// 交给这个界面（打开它或让它执行这一句），空为仍在对话界面
    /// </summary>
    public string UIName = string.Empty;
    /// <summary>
    /// The path of GetChild names, from the form's pane, of the object the dialogue points at.
    /// </summary>
    public List<string> componentName = new List<string>();
    /// <summary>
    /// 箭头方向（0 左，1 上，2 右，3 下）和箭头上的字
    /// </summary>
    public int arrowDir;
    public string arrowContent = string.Empty;
}
