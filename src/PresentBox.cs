/*
 * Runs the gift-box popup. Start asks the server for the gift list and keeps the content hidden
 * behind the loading indicator until the reply arrives. Each reply handler hides the indicator and
 * either rebuilds the rows from GameData.Instance._userPresentBoxList or shows an API error
 * dialog. Rows call back into OnGetOne, and the get-all button calls OnGetAll. Both send a receive
 * request whose result refreshes the list and shows the server's result message.
 */
using zenlara.protocol;
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class PresentBox : MonoBehaviour
{
	private const string DIALOG_TITLE_JP = "プレゼント受け取り";

	public PresentBoxItem prefabPresentBoxItem;
	public UnityEngine.UI.ScrollRect sccrollView;
	public GameObject	RootObject;

    public GameObject butonGetAll;

	public Text			textProgress;
	public Text			textEmpty;

	// Use this for initialization
	void Start()
	{
		// GetPresentBoxInfo returning true means the request went out, so the callback will hide
		// the indicator and reveal RootObject. With no client, or if the send fails, the popup
		// closes right away.
		if(Client.Instance != null && Client.Instance.GetPresentBoxInfo(OnResultGetPresentBoxInfo) == true)
		{
			RootObject.SetActive(false);
			Indicator.Show(false);
		}
		else
			Close();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	private void UpdateList(){

		//生成済みのオブジェクトを全部破棄
		for (int i = 0; i < sccrollView.content.transform.childCount; ++i) {
			// Unity defers Destroy to the end of the frame, so childCount does not shrink inside
			// this loop and every old row is removed.
			Destroy(sccrollView.content.transform.GetChild(i).gameObject);
		}
		int listCount = 0;
		userPresentBoxList presentBoxList = GameData.Instance._userPresentBoxList;
		if (presentBoxList != null){
			foreach(userPresentBox prst in presentBoxList){
				// Only rows that were actually instantiated are counted, so the progress text and
				// empty state match what is on screen.
				GameObject	newObj	= Utility.Instantiate(prefabPresentBoxItem.gameObject,sccrollView.content.gameObject);
				if(newObj != null){
					newObj.gameObject.GetComponent<PresentBoxItem>().SetData(prst);
					newObj.gameObject.SetActive(true);
					listCount++;
				}
			}
		}

		// For example, 3 gifts and a maxPresentBoxCnt of 100 show "3 / 100".
		textProgress.text = listCount + " / " + GameData.Instance._userData.maxPresentBoxCnt;
		textEmpty.gameObject.SetActive(listCount == 0);

        // Get-all only makes sense with at least one gift, so the button is hidden when the list
        // is empty.
        butonGetAll.SetActive(listCount > 0);
	}

	public void	OnClose(){
		AudioManager.Instance.PlayCancelSE();
		Close();
	}

	public void OnGetOne(userPresentBox item){
		AudioManager.Instance.PlayButtonSE();
		if(Client.Instance != null){
			if(Client.Instance.ReceivePresentBox(false,item.presentSeq,OnResultReceivePresentBox) == true){
				Indicator.Show(false);
			}
		}
	}

    public void OnGetAll()
    {
        AudioManager.Instance.PlayButtonSE();
        if (Client.Instance != null)
        {
            // Stays 0 when the list is missing or empty. Otherwise the first entry's presentSeq
            // goes with the all flag set to true.
            long presentseq = 0;
            userPresentBoxList presentBoxList = GameData.Instance._userPresentBoxList;
            if (presentBoxList != null &&presentBoxList.Count > 0)
            {
                userPresentBox presentbox = presentBoxList[0];
                presentseq = presentbox.presentSeq;
            }

            if (Client.Instance.ReceivePresentBox(true, presentseq, OnResultReceivePresentBox) == true){
                Indicator.Show(false);
            }
        }
    }

	private void Close(){
		MenuPopup.Instance.Close(gameObject);
	}

	private void OnResultGetPresentBoxInfo(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();

		if(result == Client.RESULTTYPE.SUCCESS)
		{
			UpdateList();

			RootObject.SetActive(true);
		}
		else
		{
			// The popup is removed before the error dialog opens, so the error shows on its own.
			Close();
			MenuPopup.Instance.ShowAPIErrorDialog(result,protocol);
		}
	}

	private void OnResultReceivePresentBox(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();

		string resultMessage = string.Empty;
		if(result == Client.RESULTTYPE.SUCCESS)
		{
			// The list is rebuilt from the updated GameData before the result dialog opens, so the
			// received gifts are already gone behind it.
			UpdateList();

			// On success the protocol object is cast to receivePresentBox to read the server's
			// resultMsg.
			receivePresentBox param = (receivePresentBox)protocol;
			resultMessage = param.resultMsg;

			MenuPopup.Instance.ShowDialogOK(DIALOG_TITLE_JP,resultMessage);
		}
		else
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result,protocol);
		}
	}
}
