using System.Collections.Generic;

public class RemixSuccess
{
    /// <summary>
    /// 成功率
    /// </summary>
    public string SuccessRate;
    /// <summary>
    /// 道具列表
    /// </summary>
    public List<Gift> UserPropList;
}
