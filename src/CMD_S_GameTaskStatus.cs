public class CMD_S_GameTaskStatus
{
}
