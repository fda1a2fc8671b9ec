/// <summary>
/// 时间轴 擂台-群雌伏：每组每波的出鱼
/// </summary>
public struct TimerAxis_QcsfTable
{
    public int ID;
    public int groupid;
    public int wave;
    public int fishKindStart;
    public int fishKindEnd;
    public int traceIDStart;
    public int traceIDEnd;
    public int timePointStart;
    public int timePointEnd;
    public int fishOrCrowd;
    public int CrowdArray;

    /// <summary>
    /// 这一波要击杀的怪物数：一条鱼算1，鱼群按鱼群里的鱼数
    /// </summary>
    public static int GetCount(int groupid, int wave)
    {
        int count = 0;
        // Every row of the table is scanned; rows of another group or wave add nothing, so an
        // unknown pair gives 0.
        foreach (object row in LoadTables.GetInstance().GetDict<TimerAxis_QcsfTable>().Values)
        {
            TimerAxis_QcsfTable dt = (TimerAxis_QcsfTable)row;
            if (dt.groupid == groupid && dt.wave == wave)
            {
                // A crowd row counts each fish kind listed for the crowd whose id is in
                // fishKindStart. For example, one fish row and a crowd of 4 give 5.
                count += dt.fishOrCrowd == 0 ? 1 : LoadTables.GetInstance().GetValue<CrowdInfoTable>(dt.fishKindStart).fishKindIDs.Count;
            }
        }
        return count;
    }
}
