/// <summary>
/// Game_StringTable 里有名字的文字（值是 msgid）。
/// </summary>
public enum Game_String_ID
{
    ChangeAccount = 2001,   //切换账号确认
    FightNotMatch = 2002,   //战力不符
}
