public class Auction_ItemInfo
{
}
