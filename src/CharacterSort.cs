/*
 * A sort-choice popup: OnSelect plays the button sound, passes the chosen index to onFinish if one
 * is set, then destroys the popup immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSort : MonoBehaviour {

    public delegate void finishDelegate(int select);

    public finishDelegate onFinish;

    void Close()
    {
        DestroyImmediate(transform.gameObject);
    }

    public void OnSelect(int select)
    {
        AudioManager.Instance.PlayButtonSE();
        if (onFinish != null)
        {
            onFinish(select);
        }
        Close();
    }
}
