/*
 * Holds a quest's setup in the inspector: time of day, music, start point, required animal or boss
 * prefabs, and the monster and blocker entries. Only the start spline's name is meant to persist;
 * OnValidate copies the name, and Awake resolves it again. A gizmo marks the start point and
 * facing.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class QuestInfo : MonoBehaviour {

	[System.Serializable]
	public class MonsterInfo
	{
		public int monsterId;
		public int attack;
		public int damage;
	}

	[System.Serializable]
	public class BlockerInfo
	{
		public string prefabName;
		public int attack;
		public int damage;
	}

	
	[Header("INFO : テスト専用（本番はサーバーから取得）")]
	public mstQuest mstQuest;
	
	
	public enum TIMEZONE {
		SUNNY,
		NIGHT,
	}
	
	[Header("TimeZone")]
	public TIMEZONE timeZone;
	
	
	[Header("BGM : そのまんま")]
	public string bgm;
	
	
	[Header("START POSITION : (スプラインはNameの方だけ保存されます)")]
	public Spline StartSpline;
	public string StartSplineName;
	[Range(0f, 1f)]
	public float StartOffset;
	public bool StartReverse;
	
	
	[Header("ANIMAL : (アニマルクエストなら必須)")]
	public Animal prefabAnimal;
	public float AnimalInitDistance;


	[Header("BOSS : (ボスクエストなら必須)")]
	public CharactorBase prefabBoss;


	[Header("MONSTER : (クエストに登場するモンスターを登録)")]
	public List<MonsterInfo> monsterList;


	[Header("BLOCKER : (クエストに登場するブロッカーを登録)")]
	public List<BlockerInfo> blockerList;

	[Header("OPTION")]
	public string[] option;	// ★Monster用のオプション（座標変更）
	// ex "0.1,3,45,10"	25行目から50行目まで、距離10まで。

	
	void Awake() {
		if(StartSpline==null && StartSplineName!=null) {
			AreaObject area = FindObjectOfType(typeof(AreaObject)) as AreaObject;
			if(area!=null) {
				// Inactive children are searched too, and the first spline with a matching name
				// wins.
				Spline[] splines = area.GetComponentsInChildren<Spline>(true);
				if(splines!=null) {
					foreach(Spline s in splines) {
						if(s.name==StartSplineName) {
							StartSpline = s;
							break;
						}
					}
				}
			}else{
				GameObject go = GameObject.Find(StartSplineName);
				if(go!=null) {
					StartSpline = go.GetComponent<Spline>();
				}
			}
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnValidate()
	{
		SaveProperty();
	}
	
	/// <summary>
	/// Keeps the name in step with the assigned spline so it can be resolved again in Awake.
	/// </summary>
	void SaveProperty()
	{
		if(StartSpline != null) {
			StartSplineName = StartSpline.name;
		}
	}
	
	/// <summary>
	/// Draws in a frame at StartOffset, turned 180 degrees about y when reversed: an 8 × 8 square
	/// with a cross and an arrow 5 units along local z at height 1 showing the facing.
	/// </summary>
	void OnDrawGizmos()
	{
		if(StartSpline==null) return;
		if(StartSpline.Length <= 0f) return;
		
		Vector3 pos = StartSpline.GetPositionOnSpline(StartOffset);
		Quaternion orient = StartSpline.GetOrientationOnSpline(StartOffset);
		
		Gizmos.matrix = Matrix4x4.TRS(pos, orient, Vector3.one);
		if(StartReverse) {
			Gizmos.matrix *= Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(new Vector3(0f, 180f, 0f)), Vector3.one);
		}
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(8f, 8f, 0.5f));
		Gizmos.DrawLine(new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, 0f));
		Gizmos.DrawLine(new Vector3(0f, -4f, 0f), new Vector3(0f, 4f, 0f));
		
		Vector3 from = new Vector3(0f, 1f, 0f);
		Vector3 to = new Vector3(0f, 1f, 5f);
		Gizmos.DrawLine(from, to);
		from = to;
		// Both arrowhead barbs go one unit back and one unit to either side.
		to.z = from.z - 1f;		to.x = from.x - 1f;
		Gizmos.DrawLine(from, to);
		to.x = from.x + 1f;
		Gizmos.DrawLine(from, to);
	}
}
