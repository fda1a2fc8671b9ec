/// <summary>
/// The server's heartbeat probe; the link answers it with the same message.
/// </summary>
public class MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET
{
}
