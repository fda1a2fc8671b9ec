public class CMD_S_BUY_SKILL_PROP
{
}
