/// <summary>
/// The client's heartbeat probe (0-3), sent on the link's first timer tick.
/// </summary>
public class MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET_REQ
{
}
