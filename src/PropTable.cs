/// <summary>
/// One item of the item table: its name, picture and description.
/// </summary>
public struct PropTable
{
    public int PropID;
    public string PropName;
    public string Pic;
    public string Description;
}
