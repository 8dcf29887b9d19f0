/// <summary>
/// Cancel of a running listing: shows the listing like AuctionRankHisDetail and adds OK
/// (cancel the listing), which returns 1.
/// </summary>
public class AuctionExhibitCancel : AuctionRankHisDetail
{
	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		Close();
		if (onFinish != null) onFinish((int)MenuPopup.RESULT.OK);
	}
}
