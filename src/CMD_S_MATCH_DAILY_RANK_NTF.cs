public class CMD_S_MATCH_DAILY_RANK_NTF
{
}
