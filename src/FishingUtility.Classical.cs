/// <summary>
/// The classic mode's part of FishingUtility (it needs MainUI's groups).
/// </summary>
public partial class FishingUtility
{
    /// <summary>
    /// 经典模式（葫芦山）第 index 个房间组的进入条件：金币不少于该组的 MinGold；不满足时 showTips 则提示
    /// </summary>
    public static bool IsSatisfyClassicalCondition(int index, ushort groupID, bool showTips)
    {
        MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem item = MainUI.Instance.hdcyGroupItems[index];
        if (MainUI.LoginMsg.lGameGold < item.MinGold)
        {
            if (showTips)
            {
                TipsBox.Instance.ShowTipsBox(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(2101).msg, item.MinGold));
            }
            return false;
        }
        return true;
    }
}
