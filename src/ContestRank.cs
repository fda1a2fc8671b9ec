public class ContestRank
{
}
