public class ContestInfo
{
}
