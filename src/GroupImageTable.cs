/// <summary>
/// Links a group id with a group name and a group image string.
/// </summary>
public struct GroupImageTable
{
    public int GroupID;
    public string GroupName;
    public string GroupImage;
}
