/*
 * Popup that starts hidden, gets its texts and callback from Show, and on OK or Cancel plays a
 * sound, closes through MenuPopup, then passes true or false to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogOKCancel : MonoBehaviour {

	public Text title;
	public Text text;

	MenuPopup.OnOkCancelDelegate onOkCancel;

	void Awake () {
		gameObject.SetActive (false);
	}

	public void Show (string title, string text, MenuPopup.OnOkCancelDelegate onOkCancel) {
		// With stretched anchors, a zero sizeDelta makes the dialog exactly fill its parent.
		GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
		this.onOkCancel = onOkCancel;
		this.title.text = title;
		this.text.text = text;
		gameObject.SetActive (true);
	}

	public void Close () {
		MenuPopup.Instance.Close (this.gameObject);
	}

	public void OnOK () {
		AudioManager.Instance.PlayButtonSE ();
		Close ();
		if (onOkCancel != null)
			onOkCancel (true);
	}

	public void OnCancel () {
		AudioManager.Instance.PlayCancelSE ();
		Close ();
		if (onOkCancel != null)
			onOkCancel (false);
	}
}
