/// <summary>
/// The server's answer (0-4) to the client's heartbeat probe.
/// </summary>
public class MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET_RESP
{
}
