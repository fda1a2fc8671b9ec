/// <summary>
/// Links a match config id with a group id and a time.
/// </summary>
public struct MatchConfigTable
{
    public int Id;
    public int GroupId;
    public int Time;
}
