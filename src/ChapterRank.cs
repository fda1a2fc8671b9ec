public class ChapterRank
{
}
