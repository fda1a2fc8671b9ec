/// <summary>
/// Stores saved guide progress as two integers, a schedule and a point.
/// </summary>
public struct GuideSaveData
{
    public int GuideSaveSchedule;
    public int GuideSavePoint;
}
