public class Auction_buy
{
}
