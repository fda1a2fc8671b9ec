public partial class ProtoListener
{
    partial void SetLoginMsg(CMD_GP_LogonSuccess msg)
    {
        MainUI.LoginMsg = msg;
    }
}
