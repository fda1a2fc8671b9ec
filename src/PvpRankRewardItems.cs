public class PvpRankRewardItems
{
}
