using System.Collections.Generic;

/// <summary>
/// The running activities: the server's date and the menu of activities.
/// </summary>
public class ActivityData
{
    public string SysDate;
    public List<ActivityMenuInfo> MenuList;
}

/// <summary>
/// One activity of the menu; an empty EndTime means it does not end.
/// </summary>
public class ActivityMenuInfo
{
    public int Type;
    public string Name;
    public string StartTime;
    public string EndTime;
}
