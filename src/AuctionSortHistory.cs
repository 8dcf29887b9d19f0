// The history page's sort picker: CharacterSort itself (onFinish gets a userAuctionDealList.SORT_TYPE as int).
public class AuctionSortHistory : CharacterSort
{
}
