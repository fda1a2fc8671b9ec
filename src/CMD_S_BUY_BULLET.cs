public class CMD_S_BUY_BULLET
{
}
