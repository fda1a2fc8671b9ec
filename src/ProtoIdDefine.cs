/// <summary>
/// Identifies a message by its main and sub protocol ids.
/// </summary>
public struct ProtoIdDefine
{
    public int mainProtoID;
    public int subProtoID;
}
