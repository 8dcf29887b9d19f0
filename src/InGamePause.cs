/*
 * Pause menu: Show fills the quest name, magic power and egg icons and stores a callback. Each
 * button closes through MenuPopup and passes a RESULT value to that callback. Retire asks for
 * confirmation first, except in tutorials, where the same button returns TUTORIAL.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGamePause : MonoBehaviour {

	public enum RESULT{
		CONTINUE = 0,
		RETIRE = 1,
		TUTORIAL = 2,
		DEBUG_WIN = 3,
		DEBUG_LOSE = 4,
	}

	public Text textButtonRetire;

	public Text text_name;
	public Text text_magic;
	public Image[] iconEggs;

	public GameObject debugObject;	//製品版ビルドでは消えます

	private MenuPopup.OnFinishDelegate onFinish;

	bool isTutorial;

	// Use this for initialization
	void Awake () {

		//プレイヤー持ち物画面のデバッグ表示はタイミングの問題で
		//OnEnableでは制御出来ないのでここで行う
		if(debugObject != null)
		{
			// DestroyImmediate removes the debug object at once, in Awake, before any later setup
			// can enable it.
			GameObject.DestroyImmediate(debugObject.transform.gameObject);
		}

	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Show(int winMagicPower, int eggCnt, bool isTutorial, MenuPopup.OnFinishDelegate onFinish) {
		this.isTutorial = isTutorial;
		this.onFinish = onFinish;

		if ( isTutorial )
		{
			// In tutorials the retire button gets a different label, and OnRetire sends TUTORIAL
			// instead of asking to retire.
			textButtonRetire.text = "ヒント確認";
		}

		if ( GameData.Instance.selectedQuest != null )
		{
			text_name.text = GameData.Instance.selectedQuest.questName;
		}
		text_magic.text = winMagicPower.ToString("#,0");

		// 獲得エッグ表示
		for( int i = 0; i < iconEggs.Length; i++ )
		{
			// Shows the first eggCnt icons; e.g. 2 eggs with 3 icons shows icons 0 and 1, and a
			// count above the array length shows all of them.
			iconEggs[i].gameObject.SetActive(i < eggCnt);
		}

		gameObject.SetActive(true);
	}

	void Close(RESULT ret) {
		MenuPopup.Instance.Close(gameObject);
		this.onFinish((int)ret);
	}

	public void OnContinue() {
		AudioManager.Instance.PlayButtonSE();
		Close(RESULT.CONTINUE);
	}

	public void OnRetire() {

		if ( !isTutorial )
		{
			AudioManager.Instance.PlayCancelSE();
			MenuPopup.Instance.ShowDialogOKCancel(string.Empty, "ステージ中に獲得したアイテムや、\n魔力は失われます。\nよろしいですか？", delegate(bool b) {
				if (b){
					Close(RESULT.RETIRE);
				}
			}, true);
		}
		else
		{
			Close(RESULT.TUTORIAL);
		}

	}
	
	public void OnDebugWin(){
	}

	public void OnDebugLose(){
	}

}
