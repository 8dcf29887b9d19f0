/*
 * Sets up one gacha panel with a single-draw and a multi-draw option. SetData shows each cost, or
 * a dash, and disables a button whose master entry is null. It also loads a male or female banner
 * and title. The buttons pass the stored entry to the parent MenuGacha.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Gacha : MonoBehaviour {

	public Button buttonSingle;
	public Button buttonMulti;
	public Image imageBunner;
	public Text textCostSingle;
	public Text textCostMulti;

	public Text textTitle;
	public Text textSingleItemcost;
	public Text textMultiItemcost;

	private mstGacha mstGachaSingle;
	private mstGacha mstGachaMulti;

	private readonly string[] strTitle = { "男性専用ガチャ", "女性専用ガチャ" };
	private readonly string filePath = "GachaBanner";
	private readonly string fileName = "GachaBanner_{0}";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetData( mstGacha mstGachaSingle, mstGacha mstGachaMulti, bool male )
	{
		this.mstGachaSingle = mstGachaSingle;
		this.mstGachaMulti = mstGachaMulti;

		if (mstGachaSingle != null) {
			// The "#,0" format groups thousands, so a cost of 3000 shows as "3,000".
			this.textCostSingle.text = mstGachaSingle.cost.ToString ("#,0");
		} else {
			this.textCostSingle.text = "-";
		}
		if (mstGachaMulti != null) {
			this.textCostMulti.text = mstGachaMulti.cost.ToString ("#,0");
		} else {
			this.textCostMulti.text = "-";
		}

		// A missing entry disables its button and replaces the item cost text with a coming-soon
		// label.
		this.buttonSingle.interactable = (mstGachaSingle != null);
		if (this.buttonSingle.interactable == false)
		{
			textSingleItemcost.text = "近日登場！";
		}

			this.buttonMulti.interactable = (mstGachaMulti != null);
		if (this.buttonMulti.interactable == false)
		{
			textMultiItemcost.text = "近日登場！";
		}


        // The asset name takes "m" or "f", giving GachaBanner_m for male, and is loaded from the
        // lower-cased bundle path.
        string fname = string.Format(fileName, male ? "m" : "f");
        BundleManager.Instance.LoadAsset(this.filePath.ToLower(), fname, typeof(Sprite), obj =>
        {
			// The banner is switched on only when a non-null sprite arrives, so a failed load
			// leaves it as it was.
			if (obj != null) 
			{
                imageBunner.sprite = obj as Sprite;
				imageBunner.gameObject.SetActive (true);
			} 
        });

		if(male)
		{
			textTitle.text = strTitle[0];
		}
		else
		{
			textTitle.text = strTitle[1];
		}
    }

	public void OnSingle()
	{
		AudioManager.Instance.PlayButtonSE ();
		GetComponentInParent<MenuGacha>().DoGacha(mstGachaSingle);
	}

	public void OnMulti()
	{
		AudioManager.Instance.PlayButtonSE ();
		GetComponentInParent<MenuGacha>().DoGacha(mstGachaMulti);
	}
}
