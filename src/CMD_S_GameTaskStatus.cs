/// <summary>
/// 任务进度
/// </summary>
public class CMD_S_GameTaskStatus
{
    public int taskCount;
}
