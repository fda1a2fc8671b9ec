public class PrizeGridItem
{
}
