/// <summary>
/// Plain holder for a prop id, a count and a prop name.
/// </summary>
public class UseBagItemData
{
    public int PropId;
    public int Num;
    public string PropName;
    public UseBagItemData()
    {
    }
}
