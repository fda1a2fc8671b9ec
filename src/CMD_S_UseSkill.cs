public class CMD_S_UseSkill
{
}
