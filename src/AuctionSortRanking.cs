/// <summary>
/// The ranking page's picker (onFinish gets 0 recent, 1 total, 2 price). A CharacterSort, but the
/// page opens it with MenuPopup.AddChild, so it must leave through MenuPopup.Close to come off the
/// popup stack.
/// </summary>
public class AuctionSortRanking : CharacterSort
{
	public new void OnSelect(int select)
	{
		AudioManager.Instance.PlayButtonSE();
		if (onFinish != null) {
			onFinish(select);
		}
		MenuPopup.Instance.Close(gameObject);
	}
}
