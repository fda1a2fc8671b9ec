public class CMD_S_GET_RELIEF
{
}
