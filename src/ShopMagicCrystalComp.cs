using UnityEngine;
using UnityEngine.UI;

public class ShopMagicCrystalComp : MonoBehaviour
{
	public Text textBefore;
	public Text textAfter;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Before is the balance held before purchase, after is the one held now.
	/// </summary>
	public void Show(int before,int after){
		textBefore.text = before.ToString("#,0");
		textAfter.text = after.ToString("#,0");
		this.gameObject.SetActive(true);
	}
	public void OnOK(){
		AudioManager.Instance.PlayButtonSE();
		Destroy(gameObject);
	}
}
