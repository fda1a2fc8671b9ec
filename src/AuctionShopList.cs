using System.Collections.Generic;

/// <summary>
/// A page of trading-house listings.
/// </summary>
public class AuctionShopList
{
    public BagPage Page;
    public List<SellPropData> ShopList;
}
