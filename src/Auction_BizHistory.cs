public class Auction_BizHistory
{
}
