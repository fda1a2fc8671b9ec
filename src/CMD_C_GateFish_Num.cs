/// <summary>
/// It has no fields, so its message body is written as zero bytes.
/// </summary>
public class CMD_C_GateFish_Num
{
}
