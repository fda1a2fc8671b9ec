public class CMD_S_GameTaskStart
{
}
