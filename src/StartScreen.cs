/*
 * Drives a persistent start/loading screen whose open and close animations run on an Animator,
 * with one shared instance reached through static methods. Open, Close and CloseAndLoad set
 * animator bools or triggers and raise the isOpening or isClosing flags. Update then reads the
 * current base-layer state every frame and settles isOpening, isClosing and isClose from it. A
 * scene load requested through CloseAndLoad waits until Update sees the closed state. The static
 * bStayOpen carries an immediate-open request made before any instance exists into Awake.
 */
using UnityEngine;

//==========================================================
//開始画面クラス
//==========================================================
public class StartScreen : MonoBehaviour
{
	//==========================================================
	//メンバー変数
	//==========================================================
	public UnityEngine.UI.Text text;
	public GameObject content;
	public GameObject bg;
	AnimatorStateInfo currentBaseState;
	Animator anim;
	bool isOpening = false;
	bool isClosing = false;
	bool isClose = false;
	bool forceLoadScene = false;
	Main.SCENE nextScene;

	//==========================================================
	//メソッド
	//==========================================================
	//インスタンス
	private static StartScreen _instance;
	public static StartScreen Instance {
		get {
			return _instance;
		}
	}
	
	//初期化
	private static bool bStayOpen = false;
	// Use this for initialization
	void Awake()
	{
		// Any later instance destroys its own GameObject and returns before touching fields, so
		// the first instance stays the only one and survives scene loads.
		if ( _instance != null ) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		gameObject.SetActive (true);
		content.SetActive (true);
		anim = content.GetComponent<Animator> ();
		// Starts as closed; Update corrects this from the animator state on the first frame.
		isClose = true;

		// Applies a pending Open(true) request stored while no instance existed, then clears it so
		// it is applied only once.
		anim.SetBool( "bStayOpen", bStayOpen );
		bStayOpen = false;
	}
	
	/// <summary>
	/// Full-path hashes compared with fullPathHash each frame; renaming a state in the animator
	/// controller requires changing these strings.
	/// </summary>
	private static int state_start_idle = Animator.StringToHash("Base Layer.start_idle");
	private static int state_start_close = Animator.StringToHash("Base Layer.start_close");
	private static int state_start_stay = Animator.StringToHash("Base Layer.start_stay");
	private static int state_start_open = Animator.StringToHash("Base Layer.start_open");

	void Update()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		if (currentBaseState.fullPathHash == state_start_idle) {
			isClosing = false;
			isClose = true;
			// close完了
			_instance.anim.SetBool( "bStayClose", false );
		}
		if (currentBaseState.fullPathHash == state_start_open) {
			isClose = false;
			isClosing = false;
			bStayOpen = false;
		}
		if (currentBaseState.fullPathHash == state_start_stay) {
			isClose = false;
			isOpening = false;
			// open完了
			_instance.anim.SetBool( "bStayOpen", false );
		}
		if (currentBaseState.fullPathHash == state_start_close) {
			isOpening = false;
			isClose = false;
		}
		// Fires the deferred load from CloseAndLoad once isClose is set, which happens while the
		// animator is in start_idle; forceLoadScene is cleared first so the load is started once.
		if( forceLoadScene && isClose ){
			forceLoadScene = false;
			Main.LoadSceneAsync( nextScene );
		}
		// The background is shown in every state except start_stay.
		bg.SetActive( currentBaseState.fullPathHash!=state_start_stay );	
	}

	//==========================================================
	//アニメーションフラグ算出＆アニメーション制御
	//==========================================================
	public bool isPlaingAnime() {
		// The animated open or close paths raise these flags, and Update lowers them when the
		// stay, close, open or idle states are reached.
		return isClosing || isOpening;
	}
	public bool IsClose() {
		return isClose;
	}

	// immidiate = trueで効果音なし、アニメーションなし
	public void DoOpen(bool immidiate=false){
		// anim is assigned in Awake; before that the request is kept only in the static bStayOpen.
		if (anim != null) {
			// Immediate mode sets the stay bools directly, with no trigger and no sound; the
			// animated mode clears both bools and fires trgOpen.
			if( immidiate ){
				anim.SetBool( "bStayClose", false );
				anim.SetBool( "bStayOpen", true );
			}else{
				AudioManager.Instance.PlaySE(221, 0f);
				AudioManager.Instance.PlaySE(224, 0.6f);
				anim.SetBool( "bStayOpen", false );
				anim.SetBool( "bStayClose", false );
				anim.SetTrigger( "trgOpen" );
				isOpening = true;
			}
		} else {
			bStayOpen = immidiate;
		}
	}
	public static void Open(bool immidiate=false){
		if( _instance != null )	_instance.DoOpen( immidiate );
		else bStayOpen = immidiate;
	}
	public void DoClose(bool immidiate){
		if (anim != null) {
			// Unlike DoOpen, the sounds play in both the immediate and the animated paths.
			AudioManager.Instance.PlaySE(221, 1f);
			AudioManager.Instance.PlaySE(222, 0f);
			AudioManager.Instance.PlaySE(224, 2f);
			if( immidiate ){
				anim.SetBool( "bStayOpen", false );
				anim.SetBool( "bStayClose", true );
			}else{
				anim.SetBool( "bStayOpen", false );
				anim.SetBool( "bStayClose", false );
				anim.SetTrigger( "trgClose" );
				isClosing = true;
			}
		}
	}
	/// <summary>
	/// With no instance this does nothing, unlike Open, which stores the request.
	/// </summary>
	public static void Close(bool immidiate=false){
		if( _instance != null )	_instance.DoClose( immidiate );
	}

	/// <summary>
	/// With no instance the scene loads right away through Main.LoadScene; otherwise the animated
	/// close runs and the async load waits for Update.
	/// </summary>
	public static void CloseAndLoad(Main.SCENE next){
		if( _instance != null ){
			_instance.DoClose( false );
			_instance.nextScene = next;
			_instance.forceLoadScene = true;
		}else{
			Main.LoadScene( next );
		}
	}
	

	//==========================================================
	//画面制御
	//==========================================================
	public static void SetText(string text) {
		if( _instance != null ){
			_instance.text.text = text;
		}
	}
}
