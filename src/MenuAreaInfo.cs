using UnityEngine;


/// <summary>
/// エリア予告
/// </summary>
public class MenuAreaInfo : MonoBehaviour
{
	/// <summary>
	/// ワールドＩＤ
	/// </summary>
	public int worldId;

	/// <summary>
	/// エリアＩＤ
	/// </summary>
	public int areaId;

	/// <summary>
	/// ステージ予告ノード
	/// </summary>
	public GameObject[] StatgeNodes;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{
		
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
		
	}
}
