/*
 * Error dialog for failed server calls. SetData builds the message and picks buttons from the
 * result type: connection failures and timeouts offer Retry and Cancel, while API failures offer
 * OK and may force a return to title or open the store URL. OK and Retry close the dialog and
 * report RESULT_NORMAL or RESULT_RETRY to onFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;


public class DialogNetError : MonoBehaviour
{
    public const int RESULT_NORMAL = 0;
    public const int RESULT_RETRY = 1;

    public Text text;

    public Button buttonOK;
    public Button buttonCancel;
    public Button buttonRetry;

    MenuPopup.OnFinishDelegate onFinish;

    zenlara.protocol.Protocol protocol;
    Client.RESULTTYPE result;

    bool forceLoadTitle;
    bool forceOpenStore;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }





    public void SetData(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol, MenuPopup.OnFinishDelegate onFinish)
	{
        this.onFinish = onFinish;
        this.protocol = protocol;

        string message = "通信中にエラーが発生しました";

		bool isOKOnly = false;
		bool isRetry = false;

        forceLoadTitle = false;
        forceOpenStore = false;

        switch (result)
        {
            case Client.RESULTTYPE.WWW_FAILED:
			isRetry = true;
                break;
            case Client.RESULTTYPE.WWW_TIMEOUT:
			isRetry = true;
                break;
            case Client.RESULTTYPE.API_FIALED:

                isOKOnly = true;

                message = message + protocol.dialogMsg;

                // For resultType 2, a blank line and the resultCode are appended after the server
                // message.
                if (protocol.resultType == 2){
                    message = message + "\n";

                    message = message + "\nresultCode=" + protocol.resultCode;
                }

                if(protocol.nextSceneType == 3){ //3:その他(ゲーム画面離脱)
                    if(protocol.resultCode == 302){ //other device login

                        // GameData is cleared only for resultCode 302; other results that leave
                        // the game keep it.
                        GameData.Instance.Clear();
                    }
                    forceLoadTitle = true;

                } else if(protocol.nextSceneType == 2){ //2:キャラクターストア

                    forceOpenStore = true;
                }
                break;
        }

        if(onFinish == null){ //SSの通信エラーバージョン
            isOKOnly = true;
            isRetry = false;

            // With no caller to retry, the dialog shows OK only and goes to title unless the store
            // is to be opened.
            forceLoadTitle = ! forceOpenStore;
        }

        text.text = message;
        buttonOK.gameObject.SetActive(isOKOnly);
        buttonRetry.gameObject.SetActive(isRetry);
        buttonCancel.gameObject.SetActive(isRetry);
        

    }

	void Close(int ret)
    {
        MenuPopup.Instance.Close(gameObject);
        if (onFinish != null) { onFinish(ret); }
    }


    void LoadTitle()
    {
        // No scene is loaded when the title scene is already current.
        if(Main.currentScene != Main.SCENE.TITLE){
            StartScreen.CloseAndLoad(Main.SCENE.TITLE);
        }
    }

    void OpenStore()
    {
        Application.OpenURL(protocol.storeUrl);
    }



    public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
        // Close runs first in every branch, so onFinish receives RESULT_NORMAL before the title
        // load or store URL.
        if (forceLoadTitle){
            Close(RESULT_NORMAL);
            LoadTitle();

        } else if(forceOpenStore){
            Close(RESULT_NORMAL);
            OpenStore();

        }else {
            Close(RESULT_NORMAL);
        }

    }

	/// <summary>
	/// Cancel closes the dialog and leaves by going to title without calling onFinish.
	/// </summary>
	public void OnCancel()
	{
		AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.Close(gameObject);
        LoadTitle();
    }

	public void OnRetry()
    {
		AudioManager.Instance.PlayButtonSE();
        Close(RESULT_RETRY);
    }
}
