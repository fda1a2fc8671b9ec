/// <summary>
/// Message type with no fields, so it carries nothing beyond its kind.
/// </summary>
public class CMD_S_GameTaskCancel
{
}
