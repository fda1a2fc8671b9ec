public class Auction_bag
{
}
