/*
 * Completion dialog that shows the crystal count before and after a purchase and destroys itself
 * when OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCrystalComp : MonoBehaviour
{
	public Text textCurrentCrystal;
	public Text textAfterCrystal;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	/// Values are formatted with thousands separators, for example 12345 becomes "12,345". The
	/// dialog then becomes visible.
	/// </summary>
	public void Show(int beforeCrystal,int afterCrystal){
		textCurrentCrystal.text = beforeCrystal.ToString("#,0");
		textAfterCrystal.text = afterCrystal.ToString("#,0");
		this.gameObject.SetActive(true);
	}
	public void OnOK(){
		AudioManager.Instance.PlayButtonSE();
		Destroy(gameObject);
	}
}
