/*
 * Confirmation dialog for a gacha draw that shows the crystal cost with the current and resulting
 * crystal totals; OK or Cancel closes the dialog and then reports true or false to the stored
 * delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaConf : MonoBehaviour {

    private const string FMT_DESC_JP = "水晶{0:#,0}個で\nガチャを引きますか？";


    public Text textDescription;
	public Text textCurrentCrystal;
	public Text textAfterCrystal;

	private MenuPopup.OnOkCancelDelegate onFinish;

	public void Show( int cost, int currentCrystl, int afterCrystal, MenuPopup.OnOkCancelDelegate onFinish )
	{
		this.onFinish = onFinish;
		// The cost fills {0} with thousands grouping, so 1500 becomes 1,500.
		this.textDescription.text = string.Format (FMT_DESC_JP, cost);
		this.textCurrentCrystal.text = currentCrystl.ToString ("#,0");
		this.textAfterCrystal.text = afterCrystal.ToString ("#,0");
		gameObject.SetActive(true);
	}

	void Close()
	{
		MenuPopup.Instance.Close (gameObject);
	}

	public void OnCancel()
	{
        AudioManager.Instance.PlayCancelSE();
        Close ();
		onFinish (false);
	}

	public void OnOK()
	{
        AudioManager.Instance.PlayButtonSE();
        Close ();
		onFinish (true);
	}
}
