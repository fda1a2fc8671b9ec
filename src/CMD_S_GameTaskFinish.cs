public class CMD_S_GameTaskFinish
{
}
