public class CMD_GP_UserAttrUpdate
{
}
