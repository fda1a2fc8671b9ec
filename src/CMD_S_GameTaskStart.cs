/*
 * Holds a task start message and filters its rewards down to those with a nonzero prop id.
 */
using System.Collections.Generic;

/// <summary>
/// 任务开始：要打的鱼、数量、时限（秒）和奖励
/// </summary>
public class CMD_S_GameTaskStart
{
    public ushort chair_id;
    public int task_id;
    public int fish_kind_id;
    public int task_count;
    public int task_time;
    public taskInfos[] task_infos;

    /// <summary>
    /// 有道具的奖励（道具id不为0）
    /// </summary>
    public List<taskInfos> ValidTaskInfos()
    {
        List<taskInfos> list = new List<taskInfos>();
        // A null task_infos gives an empty list instead of an exception.
        for (int i = 0; task_infos != null && i < task_infos.Length; i++)
        {
            if (task_infos[i].propId != 0)
            {
                list.Add(task_infos[i]);
            }
        }
        return list;
    }
}
