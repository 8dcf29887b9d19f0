/*
 * Places a stage label over a 3D node on screen, shows the stage name and a "new" icon, and passes
 * clicks to the parent stage menu. SetData must be called first. It stores the node and ids, finds
 * the parent canvas and then activates the object, which lets FixedUpdate start positioning it.
 */
using UnityEngine;
using UnityEngine.UI;

using zenlara;

public class StageSelectPiece : MonoBehaviour {

	public StageSelectLock prefabStageSelectLock = null;
	private StageSelectLock stageSelectLock = null;

	public Text textStageName = null;
	public Image iconNew = null;

	private Canvas canvas = null;
	private GameObject node = null;
	[HideInInspector]public int worldId;
	[HideInInspector]public int areaId;
	[HideInInspector]public int stageId;
	private bool locked = false;
	private Vector2 ViewportPosition;
	private Vector2 WorldObject_ScreenPosition;

	void Awake(){
		// The piece stays hidden until SetData fills it in and activates it.
		gameObject.SetActive(false);
	}

	void FixedUpdate () {
		if(canvas != null && node != null){
			Vector3 worldPosition = node.transform.position;
			RectTransform CanvasRect = canvas.GetComponent<RectTransform>();
			ViewportPosition = Camera.main.WorldToViewportPoint(node.transform.position);
			// Converts viewport coordinates (0 to 1) into canvas-local coordinates centred on
			// zero. For example, viewport x 0.75 on an 800-wide canvas gives 0.75*800 - 400 = 200.
			WorldObject_ScreenPosition = new Vector2(((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
			transform.localPosition = WorldObject_ScreenPosition;
		}
	}

	public void SetData(GameObject node, int worldId, int areaId, int stageId, string dispname){
		this.node = node;
		this.worldId = worldId;
		this.areaId = areaId;
		this.stageId = stageId;

		// 今すぐ使う想定はないので
		locked = false;

		// 新規ステージ判定を暫定で入れておく
		// NOTE: temporary set up for new stage judge
		bool isNew = false;
		mstQuestList mastQuestList = MasterData.Instance.mstQuestList;
		userStageQuestList stageQuestList = GameData.Instance._userInfo.userStageQuestList;
		// If either list is null, isNew stays false and the icon is hidden.
		if ( null != stageQuestList && null != mastQuestList )
		{
			foreach( userStageQuest userQuest in stageQuestList )
			{
				int questId = userQuest.questId;
				mstQuest quest = mastQuestList.FindByQuestId( questId );
				if ( null != quest )
				{
					if ( quest.worldId == worldId && quest.areaId == areaId && quest.stageId == stageId )
					{
						// A stage counts as new when a matching user quest has zero plays and zero
						// clears. The loop stops at the first such match.
						if ( 0 == userQuest.playCnt && 0 == userQuest.clearCnt )
						{
							// 未プレイ扱い
							// NOTE: unplayed stage
							isNew = true;
							break;
						}
					}
				}
			}
		}
		iconNew.gameObject.SetActive( isNew );

		// 以下、親とHierarchy Viewの見た目を良くするためにオマケ
		// NOTE: "extra" to improve looks of parent and Hierarchy View
		canvas = GetComponentInParent<Canvas>();

		if (locked && stageSelectLock == null) {
			GameObject lockObject = Utility.Instantiate (prefabStageSelectLock.gameObject, gameObject);
			if (lockObject != null) {
				stageSelectLock = lockObject.GetComponent<StageSelectLock> ();
			}
		}

		if (stageSelectLock != null) {
			stageSelectLock.gameObject.SetActive (locked);
		}

		textStageName.text = dispname;

		this.gameObject.SetActive(true);
	}

	public void OnClick(){
		// Locked pieces ignore clicks, so they play no sound and make no selection. A
		// MenuStageSelect must exist above this piece in the hierarchy.
		if (!locked) {
			AudioManager.Instance.PlayButtonSE ();
			GetComponentInParent<MenuStageSelect> ().OnSelectStage (this);
		}
	}
}
