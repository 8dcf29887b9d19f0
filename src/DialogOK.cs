/*
 * A one-button message dialog: it starts hidden, and Show fills in the title and text and sets
 * sizeDelta to zero. OnOK closes it through MenuPopup and then calls the optional onOK callback.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;


public class DialogOK : MonoBehaviour
{
    public Text title;
    public Text text;

    MenuPopup.OnOkDelegate onOK;

    void Awake()
    {
        transform.gameObject.SetActive(false);
    }

    public void Show(string title, string text, MenuPopup.OnOkDelegate onOK)
    {
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        this.onOK = onOK;
        this.title.text = title;
        this.text.text = text;
        transform.gameObject.SetActive(true);
    }

    public void Close()
    {
        MenuPopup.Instance.Close(gameObject);
    }

    public void OnOK()
    {
        AudioManager.Instance.PlayCancelSE();

        Close();
        if (onOK != null) { onOK(); }
    }
}
