public class ChapterRewardInfo
{
}
