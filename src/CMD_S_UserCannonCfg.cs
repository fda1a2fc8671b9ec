public class CMD_S_UserCannonCfg
{
}
