/// <summary>
/// 任务完成
/// </summary>
public class CMD_S_GameTaskFinish
{
    public int task_id;
}
