/// <summary>
/// Maps an integer message id to its message text.
/// </summary>
public struct Game_StringTable
{
    public int msgid;
    public string msg;
}
