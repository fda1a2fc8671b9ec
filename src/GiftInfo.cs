/// <summary>
/// Holds a gift's integer id, its GiftNOD integer and its name.
/// </summary>
public struct GiftInfo
{
    public int GiftID;
    public int GiftNOD;
    public string GiftName;
}
