// The exhibit page's sort picker: CharacterSort itself (onFinish gets a COSTUME_SORT_TYPE as int).
public class AuctionSortExhibit : CharacterSort
{
}
