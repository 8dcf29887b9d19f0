/// <summary>
/// Bottom-price entry for a listing: the same price entry as AuctionDetailBid (OK -> (true, price),
/// cancel -> (false, 0)).
/// </summary>
public class AuctionExhibit : AuctionDetailBid
{
}
