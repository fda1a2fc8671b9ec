public class CMD_GF_UserChat
{
}
