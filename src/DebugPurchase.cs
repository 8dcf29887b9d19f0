/*
 * Shows the Android purchase page and hides the iOS one on Awake.
 */
using UnityEngine;

public class DebugPurchase : MonoBehaviour {
	public GameObject	pageIOS;
	public GameObject	pageANDROID;

	void Awake()
	{
		pageIOS.SetActive(false);
		pageANDROID.SetActive(true);
	}
}
