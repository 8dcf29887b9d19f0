/*
 * Result screen for a gacha draw that builds one GachaResultItem per won costume inside gridView.
 * OK restarts the MenuGacha animator and destroys this object. Continue destroys it and starts
 * another draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using zenlara;
using static zenlara.protocol.gacha;

public class GachaResult : MonoBehaviour {

    [FormerlySerializedAs("prefabGachaResultItem")] public GachaResultItem prefabGachaResultItem;
    [FormerlySerializedAs("gridView")] public GameObject gridView;

    private List<winCostume> winCostumeList;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData(List<winCostume> winCostumeList)
	{
        this.winCostumeList = winCostumeList;

        // アニメのない表示では、CanvasScalerが消されるため手動処理
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        // Items are created in list order, and an empty list leaves the grid empty.
        foreach (winCostume winCostume in winCostumeList)
        {
            GachaResultItem item = Utility.Instantiate<GachaResultItem>(prefabGachaResultItem, gridView);
            if (item != null)
            {
				item.SetData(winCostume.costumeId, winCostume.isNew);
				item.gameObject.SetActive(true);
            }
        }
    }

	void Close()
	{
		Destroy (gameObject);
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE ();

		// MenuGacha is looked up by GameObject name, so OK changes nothing in the scene unless an
		// object named exactly MenuGacha carries that component.
		GameObject oScene = GameObject.Find ("MenuGacha");
		if (oScene != null) 
		{
			MenuGacha scriptScene = oScene.GetComponent<MenuGacha> ();
			if (scriptScene != null) 
			{
				scriptScene.DoAnimator (true);
			}
		}

		Close ();
	}

	public void OnContinue()
	{
        AudioManager.Instance.PlayButtonSE();

        Close ();
        UnityEngine.Object.FindObjectOfType<MenuGacha>().DoGacha();
    }
}
