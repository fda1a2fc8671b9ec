public class CMD_S_GameStatus
{
}
