public class CMD_S_ChangeGun
{
}
